/*
 * Drives the tournament popup, whose panels (main content, locked or open leaderboard, explanation
 * and claim prize) the caller shows and hides through public methods. _popupStateType records
 * which panel was last opened, and the caller reads it through PopupStateType. SetView fills in
 * the score, the name, the remaining time and the profile image; the image arrives by callback and
 * falls back to a pirate avatar. After the tournament ends, the caller can start a looping
 * calculating-results label and then show the claim view with rank and prizes. Close hides
 * everything, plays the close animation, and only then reports closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Web_Service.ServerObjects.DataObjects;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.Helpers;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Helpers;
using PirateKings.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    public class TournamentPopupView : BasePopupView
    {
        /// <summary>
        /// Animator bool that holds the popup open; PlayCloseAnimation clears it to start the close
        /// transition.
        /// </summary>
        private const string CONTENT_STATE_NAME = "IsOpen";
        private const string PLAYER_SCORE_LABEL = "Your score: ";
        private const string COLLECT_SKULLS_LABEL = "Collect ";
        private const string TOURNAMENT_WON_LABEL = "YOU WON";
        private const string TOURNAMENT_LOST_LABEL = "SORRY...";
        private const string CALCULATING_RESULTS_LABEL = "Calculating results";
        /// <summary>
        /// Seconds per dot step, so one full cycle from no dots to three dots takes 2 seconds.
        /// </summary>
        private const float CALCULATING_RESULTS_ANIMATION_INTERVAL = 0.5f;

        [SerializeField]
        private TextMeshProUGUI _playerScoreText;

        [SerializeField]
        private Image _currentPlayerImage;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private GameObject _contentView;

        [SerializeField]
        private GameObject _leaderboardDisabledView;

        [SerializeField]
        private GameObject _leaderboardView;

        [SerializeField]
        private GameObject _explanationView;

        [SerializeField]
        private GameObject _remainingTimePanel;

        [SerializeField]
        private TextMeshProUGUI _remainingTimeText;

        [SerializeField]
        private TextMeshProUGUI _calculatingResultsText;

        [SerializeField]
        private TournamentListView _tournamentLeaderboardListView;

        [SerializeField]
        private TextMeshProUGUI _skullsAmountToCollectText;

        [SerializeField]
        private TextMeshProUGUI _currentPlayerNameText;

        [SerializeField]
        private TournamentExplanationView _tournamentExplanationView;

        [Header("Claim Prize View")]
        [SerializeField]
        private GameObject _claimPrizeView;

        [SerializeField]
        private Image _claimPrizePlayerImage;

        [SerializeField]
        private Image _claimViewResultImage;

        [SerializeField]
        private TextMeshProUGUI _claimPrizeTitle;

        [SerializeField]
        private TextMeshProUGUI _claimPrizePlayerScore;

        [SerializeField]
        private TextMeshProUGUI _claimPrizePlayerRank;

        [SerializeField]
        private GameObject _wonTournamentView;

        [SerializeField]
        private GameObject _lostTournamentView;

        [SerializeField]
        private GameObject _cashPrizeView;

        [SerializeField]
        private TextMeshProUGUI _cashPrizeAmountText;

        [SerializeField]
        private GameObject _spinsPrizeView;

        [SerializeField]
        private TextMeshProUGUI _spinsPrizeAmountText;

        [SerializeField]
        private GameObject _dailyCoinPrizeView;

        [SerializeField]
        private TextMeshProUGUI _dailyCoinPrizeAmountText;

        [SerializeField]
        private GameObject _shieldsPrizeView;

        [SerializeField]
        private TextMeshProUGUI _shieldsPrizeAmountText;

        public event Action ExplanationClick;

        public event Action ClaimPrizeClick;

        /// <summary>
        /// Kept so that StopCalculatingResultsAnimation can stop the exact running coroutine; it is
        /// null until the animation is first started.
        /// </summary>
        private IEnumerator _animateCalculatingResultsCoroutine;
        private TournamentPopupStateType _popupStateType;

        public TournamentPopupStateType PopupStateType => _popupStateType;

        public void SetView(long playerScore, SimplePlayer currentPlayer, double remainingSeconds, Dictionary<TournamentActionType, TournamentActionViewData> actionsViewData)
        {
            // The label and the score are joined directly, so 1200 becomes Your score: 1200.
            _playerScoreText.text = PLAYER_SCORE_LABEL + playerScore;
            _currentPlayerNameText.text = currentPlayer.Name;

            // The explanation panel receives the same remaining time and results label as the main
            // view, so the two stay in step.
            _tournamentExplanationView.SetExplanationView(actionsViewData);
            UpdateRemainingTime(remainingSeconds);
            SetProfileImage(currentPlayer);

            _remainingTimePanel.SetActive(true);
            // Clears any results label left over from an earlier calculating phase.
            UpdateCalculatingResultsLabel(string.Empty);
        }

        public void UpdateRemainingTime(double remainingSeconds)
        {
            // The int cast drops fractional seconds, so 59.9 is shown as 59.
            var formattedTime = TimersTimeDefaultFormatHelper.GetFormatedTime((int)remainingSeconds, 24);
            _remainingTimeText.text = formattedTime;
            _tournamentExplanationView.UpdateEndDate(formattedTime);
        }

        public void StartCalculatingResultsAnimation()
        {
            // The countdown panel is hidden while results are being calculated.
            _remainingTimePanel.SetActive(false);
            _tournamentExplanationView.ShowCalculatingResultsView();
            _animateCalculatingResultsCoroutine = AnimateCalculatingResultsLabel();
            StartCoroutine(_animateCalculatingResultsCoroutine);
        }

        public void StopCalculatingResultsAnimation()
        {
            if (_animateCalculatingResultsCoroutine != null)
            {
                // Stopping leaves the label at whatever dot stage it had reached; SetView later
                // clears it.
                StopCoroutine(_animateCalculatingResultsCoroutine);
            }
        }

        private IEnumerator AnimateCalculatingResultsLabel()
        {
            // Runs until stopped; each pass shows the label with zero, one, two and then three
            // dots, 0.5 s apart.
            while (true)
            {
                UpdateCalculatingResultsLabel(CALCULATING_RESULTS_LABEL);
                yield return new WaitForSeconds(CALCULATING_RESULTS_ANIMATION_INTERVAL);
                UpdateCalculatingResultsLabel(CALCULATING_RESULTS_LABEL + ".");
                yield return new WaitForSeconds(CALCULATING_RESULTS_ANIMATION_INTERVAL);
                UpdateCalculatingResultsLabel(CALCULATING_RESULTS_LABEL + "..");
                yield return new WaitForSeconds(CALCULATING_RESULTS_ANIMATION_INTERVAL);
                UpdateCalculatingResultsLabel(CALCULATING_RESULTS_LABEL + "...");
                yield return new WaitForSeconds(CALCULATING_RESULTS_ANIMATION_INTERVAL);
            }
        }

        public void UpdateCalculatingResultsLabel(string text)
        {
            _calculatingResultsText.text = text;
            _tournamentExplanationView.UpdateCalculatingResultsLabel(text);
        }

        public void ShowClaimPrizeView(long playerScore, int playerRank, List<TournamentValuableGift> endedTournamentPrize)
        {
            // Set first, so the state reads as the claim view even though the other panels are
            // hidden right after.
            _popupStateType = TournamentPopupStateType.ClaimViewOpen;

            HideLeaderboardDisabledView();
            HideLeaderboardView();
            HideContentView();

            _claimPrizeView.SetActive(true);

            _claimPrizePlayerScore.text = playerScore.ToString();
            // Cleared first, so a rank of zero or below shows no rank at all, while rank 3 shows
            // as #3.
            _claimPrizePlayerRank.text = string.Empty;

            if (playerRank > 0)
            {
                _claimPrizePlayerRank.text = "#" + playerRank;
            }

            // A null or empty prize list is treated as a loss.
            var hasTierPrize = (endedTournamentPrize != null && endedTournamentPrize.Count > 0);
            if (hasTierPrize)
            {
                _lostTournamentView.SetActive(false);
                _wonTournamentView.SetActive(true);
                _claimPrizeTitle.text = TOURNAMENT_WON_LABEL;

                // All prize kinds are hidden before the loop, so only kinds present in this list
                // end up visible; if two gifts share a kind, the later gift's amount is shown.
                _cashPrizeView.SetActive(false);
                _spinsPrizeView.SetActive(false);
                _dailyCoinPrizeView.SetActive(false);
                _shieldsPrizeView.SetActive(false);

                foreach (var tierPrize in endedTournamentPrize)
                {
                    SetTierPrizeView(tierPrize);
                }
            }
            else
            {
                _wonTournamentView.SetActive(false);
                _lostTournamentView.SetActive(true);
                _claimPrizeTitle.text = TOURNAMENT_LOST_LABEL;
            }
        }

        public void InitializeLeaderboard(List<TournamentViewData> tournamentLeaderboardList)
        {
            // FindIndex returns -1 when no row belongs to the current player; Max turns that into
            // 0, so the list scrolls to the top instead.
            var currentPlayerIndex = Mathf.Max(0, tournamentLeaderboardList.FindIndex(itemData => itemData.IsCurrentPlayer));
            // The list is initialized with its rows before it is scrolled to a position within
            // them.
            _tournamentLeaderboardListView.Init(tournamentLeaderboardList);
            _tournamentLeaderboardListView.ScrollToPosition(currentPlayerIndex);
        }

        public void Close()
        {
            // Hidden up front, so no panel stays visible while the close animation plays.
            HideContentView();
            HideClaimPrizeView();
            HideExplanationView();

            StartCoroutine(PlayCloseAnimation());
        }

        private IEnumerator PlayCloseAnimation()
        {
            _animator.SetBool(CONTENT_STATE_NAME, false);
            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.ChristmasTournamentPopupClose);

            // Reads the length of the state that layer 0 is in right after the bool is cleared,
            // and waits that long before ReportCloseClicked, so the base popup closes only after
            // that delay.
            var clipLength = _animator.GetCurrentAnimatorStateInfo(0).length;
            yield return new WaitForSeconds(clipLength);

            ReportCloseClicked();
        }

        public void ShowLeaderboardDisabledView(int skullsToCollect)
        {
            _leaderboardDisabledView.SetActive(true);
            // The count is appended to the label, so 10 gives Collect 10.
            _skullsAmountToCollectText.text = COLLECT_SKULLS_LABEL + skullsToCollect;
            _popupStateType = TournamentPopupStateType.LeaderboardLocked;
        }

        public void HideLeaderboardDisabledView()
        {
            _leaderboardDisabledView.SetActive(false);
        }

        public void ShowLeaderboardView()
        {
            _leaderboardView.SetActive(true);
            _popupStateType = TournamentPopupStateType.LeaderboardOpen;
        }

        public void HideLeaderboardView()
        {
            _leaderboardView.SetActive(false);
        }

        public void HideContentView()
        {
            _contentView.SetActive(false);
        }

        public void ShowContentView(bool showExplanationOnStart)
        {
            // The explanation replaces the content: the content panel is not shown, and
            // ShowExplanationView sets the state to ExplanationOpen.
            if (showExplanationOnStart)
            {
                ShowExplanationView();
                return;
            }

            _contentView.SetActive(true);
            // Locked is checked first, so if both leaderboard views are active the state becomes
            // LeaderboardLocked; with neither active it becomes Unknown.
            if (_leaderboardDisabledView.activeSelf)
            {
                _popupStateType = TournamentPopupStateType.LeaderboardLocked;
            }
            else if (_leaderboardView.activeSelf)
            {
                _popupStateType = TournamentPopupStateType.LeaderboardOpen;
            }
            else
            {
                _popupStateType = TournamentPopupStateType.Unknown;
            }
        }

        public void OnExplanationButtonClicked()
        {
            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.UIClick);
            ShowExplanationView();
            ExplanationClick.SafeInvoke();
        }

        public void OnExplanationViewCloseButtonClicked()
        {
            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.UIClick);
            HideExplanationView();
            // Passing false shows the content again and works out the state from whichever
            // leaderboard view is active.
            ShowContentView(showExplanationOnStart: false);
        }

        public void OnClaimPrizeButtonClicked()
        {
            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.UIClick);
            // Close starts the coroutine and returns at its first wait, so ClaimPrizeClick
            // subscribers run while the popup is still animating out and before
            // ReportCloseClicked.
            Close();
            ClaimPrizeClick.SafeInvoke();
        }

        private void ShowExplanationView()
        {
            HideContentView();
            _explanationView.SetActive(true);
            _popupStateType = TournamentPopupStateType.ExplanationOpen;
        }

        private void HideExplanationView()
        {
            _explanationView.SetActive(false);
        }

        private void SetTierPrizeView(TournamentValuableGift tierPrize)
        {
            // The amount is formatted with GetStringForAmountKM for every prize kind, not only for
            // cash.
            var prizeAmount = CashAmountFormatHelper.GetStringForAmountKM(tierPrize.Amount);
            switch (tierPrize.Valuable)
            {
                case GiftValuableType.Cash:
                    _cashPrizeView.SetActive(true);
                    _cashPrizeAmountText.text = prizeAmount;
                    break;

                case GiftValuableType.Spins:
                    _spinsPrizeView.SetActive(true);
                    _spinsPrizeAmountText.text = prizeAmount;
                    break;

                case GiftValuableType.SlotCoin:
                    _dailyCoinPrizeView.SetActive(true);
                    _dailyCoinPrizeAmountText.text = prizeAmount;
                    break;

                case GiftValuableType.Shield:
                    _shieldsPrizeView.SetActive(true);
                    _shieldsPrizeAmountText.text = prizeAmount;
                    break;
                // A prize kind not listed above is logged as an error, and no prize view is shown
                // for it.
                default:
                    Debugger.Log($"Unknown tournament tier prize type: {tierPrize.Valuable}", Debugger.LogLevelType.Error);
                    break;
            }
        }

        private void SetProfileImage(SimplePlayer playerData)
        {
            // An FBID of 0 takes the pirate-avatar path instead of requesting a profile image by
            // id.
            if (playerData.FBID == 0)
            {
                SetPlayerAvatar(playerData.PirateAvatar);
                return;
            }

            ProfileImageHelper.GetFacebookProfileImage(playerData.FBID.ToString(), OnFacebookImageReceived);
        }

        private void SetPlayerAvatar(string pirateAvatarId)
        {
            ProfileImageHelper.GetPlayerAvatar(pirateAvatarId, UpdatePlayerProfileImage);
        }

        private void OnFacebookImageReceived(Sprite sprite, string scopeId)
        {
            // A null sprite from the profile image request falls back to the default pirate
            // avatar, so a missing image still ends in an avatar request.
            if (sprite == null)
            {
                SetPlayerAvatar(JellyServiceLocator.PirateAvatarsInventory.DefaultPirateAvatarId);
                return;
            }

            UpdatePlayerProfileImage(sprite);
        }

        private void UpdatePlayerProfileImage(Sprite sprite)
        {
            // The main view and the claim view show the same picture, so a single result updates
            // both.
            _currentPlayerImage.sprite = sprite;
            _claimPrizePlayerImage.sprite = sprite;
        }

        private void HideClaimPrizeView()
        {
            _claimPrizeView.SetActive(false);
        }
    }
}
