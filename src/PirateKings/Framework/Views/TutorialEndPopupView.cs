/*
 * Shows the number of spins granted at the end of the tutorial and turns the popup's close button
 * into a claim event for subscribers.
 */
using System;
using JellyTools.Extensions;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    public class TutorialEndPopupView : BasePopupView
    {
        [SerializeField]
        private TextMeshProUGUI _spinsAmountLabel;

        public event Action ClaimEndTutorialClick;

        public void SetView(int spinsAmount)
        {
            _spinsAmountLabel.text = spinsAmount.ToString();
        }

        /// <summary>
        /// Raises ClaimEndTutorialClick rather than calling ReportCloseClicked.
        /// </summary>
        public void OnClosePopupButtonClick()
        {
            ClaimEndTutorialClick.SafeInvoke();
        }
    }
}
