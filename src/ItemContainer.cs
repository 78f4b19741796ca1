using UnityEngine;

/// <summary>
/// One item slot of an island: the item's level and state, shown by its sprite.
/// </summary>
public class ItemContainer : ItemContainerBase
{
    [SerializeField] private SpriteRenderer _sprite;
    [SerializeField] private IslandItemType _itemType;

    public SpriteRenderer Sprite
    {
        get { return _sprite; }
    }

    public IslandItemType ItemType
    {
        get { return _itemType; }
    }

    public int Level { get; private set; }
    public ItemState CurrentState { get; private set; }

    public void SetItem(IslandItem item, Island.IslandType islandType, Vector3 position, bool animate)
    {
        Level = item.Level;
        CurrentState = item.IsDamaged ? ItemState.Damaged : ItemState.Normal;
        _sprite.sprite = new Sprite { name = GetItemName(_itemType, Level, item.IsDamaged) };
        _sprite.transform.position = position;
    }
}
