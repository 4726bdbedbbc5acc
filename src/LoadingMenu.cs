/// <summary>
/// An empty menu type; all its behaviour comes from UIMenu.
/// </summary>
public class LoadingMenu : UIMenu
{
}
