/*
 * A settable holder for an avatar's flag texture, with no logic of its own.
 */
using UnityEngine;

namespace PirateKings.Game.MyPirateAvatar.DataTypes
{
    public class PirateAvatarIconsVisualData
    {
        public Texture2D PirateFlagTexture { get; set; }
    }
}
