/*
 * Builds one avatar's pictures from its id: a sprite icon and a 1×1 flag texture, both named with
 * that id. GetIconsVisualDataAsync answers at once, before it returns. It always reports Success
 * and passes the same visual-data object made in the constructor, so every caller shares that one
 * object.
 */
using System;
using PirateKings.Game.MyPirateAvatar.Inventory;
using UnityEngine;

namespace PirateKings.Game.MyPirateAvatar.DataTypes
{
    // A pirate avatar's pictures: blank placeholders, as the art is not part of the code.
    public class PirateAvatarData
    {
        private readonly PirateAvatarIconsVisualData _iconsVisualData;

        public PirateAvatarData(string pirateAvatarId)
        {
            Icon = new Sprite { name = pirateAvatarId };
            _iconsVisualData = new PirateAvatarIconsVisualData { PirateFlagTexture = new Texture2D(1, 1) { name = pirateAvatarId } };
        }

        public Sprite Icon { get; private set; }

        public void GetIconsVisualDataAsync(Action<PirateAvatarsInventoryCallResultType, PirateAvatarIconsVisualData> callback)
        {
            callback(PirateAvatarsInventoryCallResultType.Success, _iconsVisualData);
        }
    }
}
