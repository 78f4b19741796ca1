using System;
using FacebookStandIn;
using UnityEngine;

namespace PirateKings.Utils
{
    public static class ProfileImageHelper
    {
        // Calls back with the player's Facebook picture (null when there is none) and the id asked for.
        public static void GetFacebookProfileImage(string facebookId, Action<Sprite, string> callback)
        {
            callback(Facebook.GetProfilePicture(facebookId), facebookId);
        }

        public static void GetPlayerAvatar(string pirateAvatarId, Action<Sprite> callback)
        {
            callback(JellyServiceLocator.PirateAvatarsInventory[pirateAvatarId].Icon);
        }
    }
}
