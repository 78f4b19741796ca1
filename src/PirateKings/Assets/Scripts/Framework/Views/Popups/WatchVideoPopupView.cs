/*
 * Relays the watch-video popup's close and watch buttons to subscribers as events, and lets the
 * caller turn the watch button on or off; the class keeps no state of its own.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    public class WatchVideoPopupView : BasePopupView
    {
        [SerializeField]
        private UnityEngine.UI.Button WatchVideoButton;

        public event Action CloseButtonClicked;

        public event Action WatchVideoButtonClicked;

        public void CloseButtonClickHandler()
        {
            CloseButtonClicked.SafeInvoke();
        }

        public void WatchVideoButtonClickHandler()
        {
            WatchVideoButtonClicked.SafeInvoke();
        }

        public void SetWatchButtonActiveState(bool state)
        {
            // Sets the Button component's enabled flag, not its interactable flag.
            WatchVideoButton.enabled = state;
        }
    }
}
