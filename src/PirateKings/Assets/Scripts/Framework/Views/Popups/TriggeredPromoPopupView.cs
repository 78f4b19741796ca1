/*
 * Fills a promotional purchase popup from values supplied by its caller: a message, a price and
 * its currency, and a bonus amount shown in either the cash container or the spins container
 * depending on the purchase type. SetupView is the single entry point and applies these steps in
 * order. The close button goes to the base popup's ReportCloseClicked, and the purchase button
 * goes to subscribers of PurchaseButtonPressed.
 */
using PirateKings.Framework.Views;
using System;
using JellyTools.Extensions;
using TMPro;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    public class TriggeredPromoPopupView : BasePopupView
    {
        /// <summary>
        /// N0 adds group separators and drops decimals, so under an English culture 25000 becomes
        /// +25,000.
        /// </summary>
        private const string AMOUNT_FORMAT = "+{0:N0}";

        [SerializeField]
        private TextMeshProUGUI _messageTextUgui;

        [SerializeField]
        private TextMeshProUGUI _priceTextUgui;

        [SerializeField]
        private TextMeshProUGUI _priceCurrencyTextUgui;

        [SerializeField]
        private GameObject _cashContainer;

        [SerializeField]
        private TextMeshProUGUI _cashAmountTextUgui;

        [SerializeField]
        private GameObject _spinsContainer;

        [SerializeField]
        private TextMeshProUGUI _spinsAmountTextUgui;

        public event Action PurchaseButtonPressed;

        public void SetupView(string messageText, string priceStr, string currency, int amount, InAppType inAppType)
        {
            SetMessageText(messageText);
            SetPriceButton(priceStr, currency);
            EnableContainersByType(inAppType);
            SetAmountByType(amount, inAppType);
        }

        private void SetMessageText(string messageText)
        {
            // A null or empty message leaves the label with whatever text it already holds.
            if (String.IsNullOrEmpty(messageText))
            {
                return;
            }

            _messageTextUgui.text = messageText;
        }

        private void SetPriceButton(string priceStr, string currency)
        {
            // The price and currency strings are written exactly as given, with no parsing or
            // formatting.
            _priceTextUgui.text = priceStr;
            _priceCurrencyTextUgui.text = currency;
        }

        private void EnableContainersByType(InAppType inAppType)
        {
            // Any InAppType other than Cash or Spins falls through, leaving both containers as
            // they were.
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
            // Formatted before the switch, so for types other than Cash or Spins the string is
            // built and then not used.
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

        public void OnCloseButton()
        {
            ReportCloseClicked();
        }

        /// <summary>
        /// Raises PurchaseButtonPressed through SafeInvoke; the purchase itself is left to the
        /// subscribers.
        /// </summary>
        public void OnPurchaseButton()
        {
            PurchaseButtonPressed.SafeInvoke();
        }
    }
}
