using System;
using System.Collections;
using System.Linq;
using JellyTools.Extensions;
using UnityEngine;

/// <summary>
/// An island with its item slots, shield, flag and the owner's avatar: the player's own or the one
/// under attack.
/// </summary>
public class Island : MonoBehaviour
{
    [SerializeField] private Shield _shield;
    [SerializeField] private ItemContainer[] _itemContainers;
    [SerializeField] private Renderer _flag;
    [SerializeField] private PlayerAvatar _avatar;
    [SerializeField] private ParticleSystem _explosion;
    [SerializeField] private ParticleSystem _shieldHit;
    private int _loadedItems;

    public IslandType Type { get; set; }

    public Shield Shield
    {
        get { return _shield; }
    }

    public IslandData IslandObject { get; private set; }

    public bool HasItems
    {
        get { return _itemContainers.Any(container => container.Level > 0); }
    }

    public ItemContainer this[IslandItemType item]
    {
        get { return _itemContainers.First(container => container.ItemType == item); }
    }

    // Loads one item a frame, then calls onLoaded.
    public IEnumerator SetItems(IslandData island, Action onLoaded)
    {
        IslandObject = island;
        _loadedItems = 0;
        foreach (ItemContainer container in _itemContainers)
        {
            IslandItem item = island.Items[container.ItemType];
            container.SetItem(item, Type, GetItemPosition(container.ItemType, item.Level), false);
            _loadedItems++;
            yield return null;
        }
        onLoaded.SafeInvoke();
    }

    public float GetIslandLoadProgress()
    {
        return (float)_loadedItems / _itemContainers.Length;
    }

    public void SetFlag(Texture2D flagTexture)
    {
        _flag.material.mainTexture = flagTexture;
    }

    // The item's sprite stands on its slot at every level.
    public Vector3 GetItemPosition(IslandItemType item, int level)
    {
        return this[item].transform.position;
    }

    // A hit explodes on the item; a block flashes where the ball met the shield.
    public void PlayAttackAnimation(AttackResult result, Vector3 position, IslandItemType item)
    {
        if (result == AttackResult.Shield)
        {
            _shieldHit.transform.position = position;
            _shieldHit.Play();
            return;
        }
        _explosion.transform.position = this[item].Sprite.transform.position;
        _explosion.Play();
    }

    // The owner stands in place of the flag.
    public void ShowAvatar(SimplePlayer player, bool showName, bool keepFlag)
    {
        _avatar.SetProfile(player);
        _avatar.Name.gameObject.SetActive(showName);
        _avatar.gameObject.SetActive(true);
        _flag.gameObject.SetActive(keepFlag);
    }

    public void HideAvatar()
    {
        _avatar.gameObject.SetActive(false);
        _flag.gameObject.SetActive(true);
    }

    public enum IslandType
    {
        AttackIsland,
        ViewIsland
    }
}
