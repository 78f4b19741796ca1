/*
 * Singleton popup: Show keeps a close callback and shows the panel; closing hides the panel and
 * runs that callback.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.Game.AutoSpin
{
    // Explains auto-spin the first time it ignites.
    public class AutoSpinTutorialPopup : JellySingleton<AutoSpinTutorialPopup, AutoSpinTutorialPopup>
    {
        [SerializeField] private GameObject _panel;

        private Action _onClose;

        public override void Init()
        {
        }

        public void Show(Action onClose)
        {
            // A second Show before closing replaces the callback, and the earlier one never runs.
            _onClose = onClose;
            _panel.SetActive(true);
        }

        // The close button's handler.
        public void OnCloseClicked()
        {
            _panel.SetActive(false);
            // The callback is kept after running, so another close without a new Show runs it
            // again.
            _onClose.SafeInvoke();
        }
    }
}
