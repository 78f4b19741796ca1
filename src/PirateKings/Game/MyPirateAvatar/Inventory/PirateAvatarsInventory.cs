/*
 * Hands out avatar data by id and changes the player's avatar through
 * JellyServiceLocator.CkmClient. Avatar data is made on the first request for an id and then
 * cached, so each id maps to one PirateAvatarData for the life of the inventory. The default id is
 * a fixed string.
 */
using System;
using System.Collections.Generic;
using PirateKings.Game.MyPirateAvatar.DataTypes;

namespace PirateKings.Game.MyPirateAvatar.Inventory
{
    public class PirateAvatarsInventory : IPirateAvatarsInventory
    {
        private readonly Dictionary<string, PirateAvatarData> _avatars = new Dictionary<string, PirateAvatarData>();

        public string DefaultPirateAvatarId
        {
            get { return "1_common_pirate_avatar"; }
        }

        public PirateAvatarData this[string pirateAvatarId]
        {
            get
            {
                PirateAvatarData avatar;
                // Any id is accepted. An unknown id gets new data made and stored, so later
                // lookups return that same object. A null id makes the dictionary throw
                // ArgumentNullException.
                if (!_avatars.TryGetValue(pirateAvatarId, out avatar))
                {
                    avatar = _avatars[pirateAvatarId] = new PirateAvatarData(pirateAvatarId);
                }
                return avatar;
            }
        }

        // The player's metadata takes the avatar only once the server has accepted it.
        public void SetPlayerAvatar(string pirateAvatarId, Action<PirateAvatarsInventoryCallResultType> callback)
        {
            JellyServiceLocator.CkmClient.SetPirateAvatar(pirateAvatarId, response =>
            {
                if (!response.IsValid)
                {
                    callback(PirateAvatarsInventoryCallResultType.ErrorUpdatingPlayerAvatarOnServer);
                    return;
                }
                LoginResponseContainer.LoginResponse.PlayerMetaData.PirateAvatar = pirateAvatarId;
                callback(PirateAvatarsInventoryCallResultType.Success);
            });
        }
    }
}
