namespace Item
{
    /// <summary>
    /// One bag slot's stack: the item's id in itemData and how many.
    /// </summary>
    public class ItemInfo
    {
        public int itemId;
        public int count;
    }
}
