public class ItemListMenu : UIMenu
{
}
