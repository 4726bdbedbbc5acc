/// <summary>
/// Declares no members of its own; all of its behaviour comes from UIMenu.
/// </summary>
public class FormationMenu : UIMenu
{
}
