/// <summary>
/// Title screen: Init gives the story, arcade, options and credits buttons localised upper-case
/// labels, points each at the matching App screen, and makes story mode the first selected element.
/// </summary>
public class MainMenu : UIMenu
{
    public UIButton storyModeButton;
    public UIButton arcadeModeButton;
    public UIButton optionsButton;
    public UIButton creditsButton;

    public void Init()
    {
        storyModeButton.SetText(LocalisationManager.Retrieve("storyMode").ToUpper());
        arcadeModeButton.SetText(LocalisationManager.Retrieve("arcadeMode").ToUpper());
        optionsButton.SetText(LocalisationManager.Retrieve("options").ToUpper());
        creditsButton.SetText(LocalisationManager.Retrieve("credits").ToUpper());

        storyModeButton.onClick += App.Instance.ShowLoadGameMenu;
        arcadeModeButton.onClick += App.Instance.ShowArcadeModeMenu;
        optionsButton.onClick += App.Instance.ShowOptionsMenu;
        creditsButton.onClick += App.Instance.ShowCreditsMenu;

        SetInitialSelectedUIElement(storyModeButton.gameObject);
    }
}
