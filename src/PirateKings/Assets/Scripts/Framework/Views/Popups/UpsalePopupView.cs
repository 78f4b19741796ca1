/*
 * Fills an upsale purchase popup: a message, the current price with its currency, an old price
 * shown alongside it, and a bonus amount placed in the cash or spins container according to the
 * purchase type. SetupView applies these steps in a fixed order from strings supplied by the
 * caller and does no price arithmetic itself. The close button goes to the base popup's
 * ReportCloseClicked, and the purchase button goes to subscribers of PurchaseButtonPressed.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using TMPro;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    public class UpsalePopupView : BasePopupView
    {
        /// <summary>
        /// Uses the same format as the promotional popup: 1500 shows as +1,500, with no decimals.
        /// </summary>
        private const string AMOUNT_FORMAT = "+{0:N0}";

        [SerializeField]
        private TextMeshProUGUI _messageTextUgui;

        [SerializeField]
        private TextMeshProUGUI _priceTextUgui;

        [SerializeField]
        private TextMeshProUGUI _priceCurrencyTextUgui;

        [SerializeField]
        private TextMeshProUGUI _oldPriceTextUgui;

        [SerializeField]
        private GameObject _cashContainer;

        [SerializeField]
        private TextMeshProUGUI _cashAmountTextUgui;

        [SerializeField]
        private GameObject _spinsContainer;

        [SerializeField]
        private TextMeshProUGUI _spinsAmountTextUgui;

        public void SetupView(string messageText, string priceStr, string currency, string oldPriceStr, int amount, InAppType inAppType)
        {
            SetMessageText(messageText);
            SetPriceButton(priceStr, currency, oldPriceStr);
            EnableContainersByType(inAppType);
            SetAmountByType(amount, inAppType);
        }

        private void SetMessageText(string messageText)
        {
            // A null or empty message keeps the label's existing text.
            if (String.IsNullOrEmpty(messageText))
            {
                return;
            }

            _messageTextUgui.text = messageText;
        }

        private void SetPriceButton(string priceStr, string currency, string oldPriceStr)
        {
            _priceTextUgui.text = priceStr;
            _priceCurrencyTextUgui.text = currency;
            // The old price is written as given and has no currency label of its own.
            _oldPriceTextUgui.text = oldPriceStr;
        }

        private void EnableContainersByType(InAppType inAppType)
        {
            // Only Cash and Spins toggle the containers; any other type leaves both in their
            // previous state.
            switch (inAppType)
            {
                case InAppType.Cash:
                {
                    _cashContainer.SetActive(true);
                    _spinsContainer.SetActive(false);
                    break;
                }
                case InAppType.Spins:
                {
                    _cashContainer.SetActive(false);
                    _spinsContainer.SetActive(true);
                    break;
                }
            }
        }

        private void SetAmountByType(int amount, InAppType inAppType)
        {
            // The amount is formatted once, and the switch then decides which label receives it,
            // if any.
            string amountStr = String.Format(AMOUNT_FORMAT, amount);

            switch (inAppType)
            {
                case InAppType.Cash:
                {
                    _cashAmountTextUgui.text = amountStr;
                    break;
                }
                case InAppType.Spins:
                {
                    _spinsAmountTextUgui.text = amountStr;
                    break;
                }
            }
        }

        public event Action PurchaseButtonPressed;

        public void OnCloseButton()
        {
            ReportCloseClicked();
        }

        /// <summary>
        /// Only raises the event; this view neither closes nor changes its own state when the
        /// purchase button is pressed.
        /// </summary>
        public void OnPurchaseButton()
        {
            PurchaseButtonPressed.SafeInvoke();
        }
    }
}
