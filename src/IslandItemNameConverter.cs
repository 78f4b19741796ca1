/// <summary>
/// The name an island item is shown by.
/// </summary>
public static class IslandItemNameConverter
{
    public static string GetItemName(IslandItemType item)
    {
        switch (item)
        {
            case IslandItemType.Ships:
                return "Ship";
            default:
                return item.ToString();
        }
    }
}
