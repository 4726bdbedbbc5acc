public class StoryModeMenu : UIMenu
{
}
