/*
 * Declares the avatar store: a default avatar id, lookup of an avatar's data by id, and a change
 * of the player's avatar whose result comes back through a callback.
 */
using System;
using PirateKings.Game.MyPirateAvatar.DataTypes;

namespace PirateKings.Game.MyPirateAvatar.Inventory
{
    public interface IPirateAvatarsInventory
    {
        string DefaultPirateAvatarId { get; }
        PirateAvatarData this[string pirateAvatarId] { get; }
        void SetPlayerAvatar(string pirateAvatarId, Action<PirateAvatarsInventoryCallResultType> callback);
    }
}
