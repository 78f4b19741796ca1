/*
 * Writes a Statistics object into the text fields of the player statistics popup in one call, then
 * lets the close button report closing to the base popup. Money sums are shown with a dollar sign
 * and grouped digits, and counts are shown as plain numbers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    public class StatisticsPopupView : BasePopupView
    {
        [SerializeField]
        private GameObject _scrollbar;

        [SerializeField]
        private GameObject _scrollViewRect;

        [SerializeField]
        private Text _globalCashSumText;

        [SerializeField]
        private Text _attacksBlockedText;

        [SerializeField]
        private Text _attacksDamagedText;

        [SerializeField]
        private Text _attacksDestroyedText;

        [SerializeField]
        private Text _friendsAttackedAmountText;

        [SerializeField]
        private Text _damageCausedSumText;

        [SerializeField]
        private Text _defendsBlockedText;

        [SerializeField]
        private Text _defendsDamagedText;

        [SerializeField]
        private Text _defendsDestroyedText;

        [SerializeField]
        private Text _timesStolenText;

        [SerializeField]
        private Text _foundCashKingText;

        [SerializeField]
        private Text _cashStolenSumText;

        [SerializeField]
        private Text _timesStolenFromText;

        [SerializeField]
        private Text _cashStolenFromSumText;

        [SerializeField]
        private Text _totalSlotSpinsText;

        [SerializeField]
        private Text _cashFromSlotSumText;

        [SerializeField]
        private Text _timesChestUnlockedText;

        [SerializeField]
        private Text _cashFromChestSumText;

        /// <summary>
        /// Every field is overwritten on each call, so calling it again with fresh data fully
        /// refreshes the popup; gameStatistics and its Attacks and Defends parts must not be null.
        /// </summary>
        public void ApplyStatistics(Statistics gameStatistics)
        {
            // N0 groups digits using the current culture's separator and drops decimals, so
            // 1234567 shows as $1,234,567 in English.
            _globalCashSumText.text = string.Format("${0}", gameStatistics.GlobalCashSum.ToString("N0"));
            // Counts use the default ToString with no grouping, so 1234 shows as 1234.
            _attacksBlockedText.text = gameStatistics.Attacks.Blocked.ToString();
            _attacksDamagedText.text = gameStatistics.Attacks.Damaged.ToString();
            _attacksDestroyedText.text = gameStatistics.Attacks.Destroyed.ToString();
            _friendsAttackedAmountText.text = gameStatistics.FriendsAttackedAmount.ToString();
            _damageCausedSumText.text = string.Format("${0}", gameStatistics.DamageCausedSum.ToString("N0"));

            // The same three outcome counts as for attacks, read from Defends instead.
            _defendsBlockedText.text = gameStatistics.Defends.Blocked.ToString();
            _defendsDamagedText.text = gameStatistics.Defends.Damaged.ToString();
            _defendsDestroyedText.text = gameStatistics.Defends.Destroyed.ToString();
            _timesStolenText.text = gameStatistics.TimesStolen.ToString();
            _foundCashKingText.text = gameStatistics.FoundCashKing.ToString();
            _cashStolenSumText.text = string.Format("${0}", gameStatistics.CashStolenSum.ToString("N0"));

            _timesStolenFromText.text = gameStatistics.TimesStolenFrom.ToString();
            _cashStolenFromSumText.text = string.Format("${0}", gameStatistics.CashStolenFromSum.ToString("N0"));

            // The slot and chest rows each pair a count with a dollar sum, formatted as above.
            _totalSlotSpinsText.text = gameStatistics.TotalSlotSpins.ToString();
            _cashFromSlotSumText.text = string.Format("${0}", gameStatistics.CashFromSlotSum.ToString("N0"));
            _timesChestUnlockedText.text = gameStatistics.TimesChestUnlocked.ToString();
            _cashFromChestSumText.text = string.Format("${0}", gameStatistics.CashFromChestSum.ToString("N0"));
        }

        /// <summary>
        /// Closes through the base popup; this view raises no event of its own.
        /// </summary>
        public void CloseButtonClickHandler()
        {
            ReportCloseClicked();
        }
    }
}
