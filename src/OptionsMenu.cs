public class OptionsMenu : UIMenu
{
}
