using UnityEngine;

/// <summary>
/// Base of the island's item slots.
/// </summary>
public class ItemContainerBase : MonoBehaviour
{
    // The item's name at a level, e.g. "Ship3" or "Ship3_Damaged"; its sprite goes by this name.
    public static string GetItemName(IslandItemType type, int level, bool isDamaged)
    {
        return IslandItemNameConverter.GetItemName(type) + level + (isDamaged ? "_Damaged" : string.Empty);
    }

    public enum ItemState
    {
        Normal,
        Damaged
    }
}
