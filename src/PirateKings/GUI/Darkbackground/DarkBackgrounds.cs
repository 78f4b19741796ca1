/*
 * Singleton that holds one background object; IsVisible reads its own active flag and ignores
 * whether its parents are active.
 */
using UnityEngine;

namespace PirateKings.GUI.Darkbackground
{
    public class DarkBackgrounds : JellySingleton<DarkBackgrounds, DarkBackgrounds>
    {
        [SerializeField] private GameObject _background;

        public bool IsVisible => _background.activeSelf;

        public override void Init()
        {
        }
    }
}
