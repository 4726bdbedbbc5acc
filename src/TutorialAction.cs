/// <summary>
/// Base for a lesson: Init receives board, user team, scene and menu; End tears down.
/// </summary>
public abstract class TutorialAction
{
    public abstract void Init(Board board, Team team, Tutorial tutorial, TutorialMenu tutorialMenu);
    public abstract void End();
}
