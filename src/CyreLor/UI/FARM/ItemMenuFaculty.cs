/*
 * A concrete faculty item that reports ItemMenu as its item type.
 */
namespace CyreLor.UI.FARM
{
    public class ItemMenuFaculty : ItemFaculty
    {
        public override UIItemType ItemType => UIItemType.ItemMenu;
    }
}
