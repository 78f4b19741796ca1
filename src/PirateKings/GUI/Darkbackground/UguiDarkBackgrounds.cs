using System;
using System.Collections;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.GUI.Darkbackground
{
    // A dark background over the game, behind the UI; tapping it reports the click.
    public class UguiDarkBackgrounds : JellySingleton<UguiDarkBackgrounds, UguiDarkBackgrounds>
    {
        [SerializeField] private GameObject _autoSpinBackground;

        public event Action OnBackgroundClickedEvent;

        public override void Init()
        {
        }

        // Shows the background, or hides it for None.
        public IEnumerator SetBackground(BackgroundType type)
        {
            _autoSpinBackground.SetActive(type == BackgroundType.AutoSpinBackground);
            yield break;
        }

        // The background's click handler.
        public void OnBackgroundClicked()
        {
            OnBackgroundClickedEvent.SafeInvoke();
        }

        public enum BackgroundType
        {
            None,
            AutoSpinBackground
        }
    }
}
