/*
 * Builds the tournament popup from ITournamentsService responses. OnRegister shows the loader and
 * requests the first tournament; SetupTournament stores its score, time and ids and, by state,
 * either fills the countdown and leaderboard or goes through ShowClaimPrizeView to
 * SetClaimPrizeView. The leaderboard is flattened into _leaderboardItems as each prize tier's
 * header followed by the players whose rank falls in it. Meanwhile the per-second timer counts
 * _remainingSeconds down to the calculating-results animation. Closing reads the view's
 * PopupStateType to choose analytics events and, in the claim view, dispatches the claim signal;
 * failures are only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Views;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Signals.Tournaments;
using PirateKings.Input;
using Web_Service.ServerObjects.DataObjects;
using UnityEngine;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// Mediator for the tournament popup: shows either the live leaderboard with a countdown or,
    /// once the tournament is finished but not claimed, the claim-prize view. Input stays locked
    /// from registration until the popup is closed or removed.
    /// </summary>
    public class TournamentPopupMediator : BasePopupMediator<TournamentPopupData>
    {
        [Inject]
        public TournamentPopupView View { get; set; }

        [Inject]
        public ITournamentsService TournamentsService { get; set; }

        [Inject]
        public ShowLoaderSignal ShowLoaderSignal { get; set; }

        [Inject]
        public ClaimTournamentPrizesSignal ClaimTournamentPrizesSignal { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        /// <summary>
        /// Read from the login response on every access, so it reflects the current login data.
        /// </summary>
        private SimplePlayer CurrentPlayer
        {
            get { return LoginResponseContainer.LoginResponse.PlayerMetaData; }
        }

        /// <summary>
        /// Prize tiers of the most recently loaded leaderboard, in the server's order; a tier's
        /// index here is the tier id given to its header and its players.
        /// </summary>
        private List<TournamentLeaderboardPositionPrize> _lastLeaderBoardPositionPrizes;
        /// <summary>
        /// Counted over the popup's lifetime and reported only by the leaderboard-closed analytics
        /// event.
        /// </summary>
        private int _explanationClicksAmount;
        /// <summary>
        /// Taken in OnRegister and passed to UnlockInput both on close click and in OnRemove.
        /// </summary>
        private InputLockObject _inputLock;
        /// <summary>
        /// Stays empty unless SetClaimPrizeView received gift information; it is what the
        /// prize-closed event reports.
        /// </summary>
        private string _tournamentGiftInformationJson = string.Empty;
        /// <summary>
        /// Starts as a non-null instance so OnViewCloseClicked can read TournamentId before any
        /// claim view was built; SetClaimPrizeView replaces it.
        /// </summary>
        private ClaimTournamentGiftSignalParam _claimTournamentGiftSignalParam = new ClaimTournamentGiftSignalParam();

        /// <summary>
        /// Seeded from the tournament, overwritten by the leaderboard response, then decreased by
        /// OnTimerUpdate; ShowClaimPrizeView also reads it to detect the calculating phase.
        /// </summary>
        private long _remainingSeconds = 0;
        private long _playerScore = 0;

        private string _tournamentId;
        private string _leaderboardId;

        /// <summary>
        /// Filled by GetPlayersInTier when the current player lands in a tier; otherwise they keep
        /// their defaults and are reported that way.
        /// </summary>
        private string _currentPlayerTierName;
        private int _currentPlayerRank;
        /// <summary>
        /// Flat list fed to the view: one header entry per prize tier, each followed by its
        /// players; cleared and rebuilt on every leaderboard load.
        /// </summary>
        private readonly List<TournamentViewData> _leaderboardItems = new List<TournamentViewData>();

        public override void OnRegister()
        {
            base.OnRegister();

            // Input is locked before anything is requested, so only UI input works while the popup
            // loads.
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Tournament Popup", "Tournament Show Popup"));

            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.GenericTournamentPopupOpen);

            View.HideContentView();
            SubscribeToEvents();
            ShowLoaderSignal.Dispatch(true);

            // The tournament arrives asynchronously; a rejected request is routed to OnFailed,
            // which only logs.
            TournamentsService.GetFirstTournament()
                .Then((currentTournament) =>
                {
                    SetupTournament(currentTournament);
                })
                .Catch(OnFailed);
        }

        public override void OnRemove()
        {
            // This also detaches the timer, so no tick reaches the view after removal even if
            // close was never clicked.
            UnsubscribeFromEvents();
            View.StopCalculatingResultsAnimation();
            InputManager.UnlockInput(_inputLock);

            base.OnRemove();
        }

        private void SubscribeToEvents()
        {
            View.CloseClicked += OnViewCloseClicked;
            View.ExplanationClick += OnExplanationClick;
        }

        private void SubscribeToTimer(long initialRemainingSeconds)
        {
            // The counter is reset to the given value on every call; removing before adding keeps
            // a single subscription, so ticks never double up.
            _remainingSeconds = initialRemainingSeconds;
            CoroutineService.EachSecond -= OnTimerUpdate;
            CoroutineService.EachSecond += OnTimerUpdate;
        }

        private void UnsubscribeFromTimer()
        {
            CoroutineService.EachSecond -= OnTimerUpdate;
        }

        private void UnsubscribeFromEvents()
        {
            UnsubscribeFromTimer();
            View.CloseClicked -= OnViewCloseClicked;
            View.ExplanationClick -= OnExplanationClick;
        }

        private void OnExplanationClick()
        {
            _explanationClicksAmount++;
        }

        private void SetupTournament(Tournament currentTournament)
        {
            _playerScore = currentTournament.CurrentPlayerScore;
            _remainingSeconds = currentTournament.RemainingSeconds;
            _tournamentId = currentTournament.Id;
            _leaderboardId = currentTournament.LeaderboardId;

            Dictionary<TournamentActionType, TournamentActionViewData> tournamentActionViewData = ConvertToActionViewData(currentTournament.Actions);
            // Only FinishedNotClaimed leads to the claim view; every other state takes the live
            // leaderboard branch.
            bool isFinished = currentTournament.State == TournamentStateType.FinishedNotClaimed;

            if (isFinished)
            {
                ShowClaimPrizeView(currentTournament);
            }
            else
            {
                View.SetView(_playerScore, CurrentPlayer, _remainingSeconds, tournamentActionViewData);
                // The timer starts from the tournament's own remaining time; SetLeaderboardView
                // may later overwrite _remainingSeconds with the leaderboard's value, and the
                // running timer simply continues from that value because OnTimerUpdate reads the
                // field.
                SubscribeToTimer(_remainingSeconds);
                SetLeaderboardView(currentTournament);
            }

        }

        private void ShowClaimPrizeView(Tournament currentTournament)
        {
            long playerScore = currentTournament.CurrentPlayerScore;

            // Ineligible players get the claim view directly with rank 0 and no gifts, without a
            // leaderboard request.
            if (currentTournament.IsEligibleForTournament == false)
            {
                SetClaimPrizeView(currentTournament.Id, playerScore, 0, null);
                return;
            }

            TournamentsService.GetTournamentLeaderboard(currentTournament.Id)
                .Then((leaderboardResponse) =>
                {
                    TournamentLeaderboard leaderboard = leaderboardResponse.Leaderboard;
                    if (leaderboard == null)
                    {
                        Debugger.Log("Tournament leaderboard is null", Debugger.LogLevelType.Error);
                        SetClaimPrizeView(currentTournament.Id, playerScore, 0, null);
                        return;
                    }

                    // The server might send a leaderboard at certain times that is has no ranks yet
                    // We call it in those times the 'Calculating Results' phase
                    bool isCalculatingResults = _remainingSeconds <= 0 && leaderboardResponse.RemaningTimeInSec > 0;

                    // Example: the tournament reported 0 seconds left but the leaderboard still
                    // reports 30, so ranks are not final; the animation starts and no claim view
                    // is built here.
                    if (isCalculatingResults)
                    {
                        View.StartCalculatingResultsAnimation();
                        return;
                    }

                    List<TournamentLeaderboardPlayerData> positionData = ConvertToLeaderboardPlayers(leaderboard.Positions);
                    // Single requires exactly one entry marked as the current player; with none or
                    // several it throws instead of yielding a rank.
                    TournamentLeaderboardPlayerData localPlayerLeaderboardPlayerData = positionData.Single(player => player.IsCurrentPlayer);
                    TournamentGiftInformation giftInformation = leaderboardResponse.GiftInformation;

                    // The rank is the 1-based list position assigned in
                    // ConvertToLeaderboardPlayers.
                    SetClaimPrizeView(currentTournament.Id, playerScore, localPlayerLeaderboardPlayerData.PlayerPosition, giftInformation);
                })
                .Catch(OnFailed);
        }

        private void SetClaimPrizeView(string tournamentId, long playerScore, int playerRank, TournamentGiftInformation giftInfo)
        {
            // A fresh param is created each time, so an earlier claim's gift list is not carried
            // into this one.
            _claimTournamentGiftSignalParam = new ClaimTournamentGiftSignalParam { TournamentId = tournamentId };

            // With gift info the open event carries the ended-prize JSON and the same JSON is kept
            // for the close event; without it the open event gets an empty string.
            if (giftInfo != null)
            {
                _tournamentGiftInformationJson = giftInfo.GetEndedTournamentPrizeJson();
                _claimTournamentGiftSignalParam.GiftsList = giftInfo.EndedTournamentPrize;
                SendTournamentPrizeViewOpen(playerScore, giftInfo.GetEndedTournamentPrizeJson());
            }
            else
            {
                SendTournamentPrizeViewOpen(playerScore, string.Empty);
            }

            View.ShowClaimPrizeView(playerScore, playerRank, _claimTournamentGiftSignalParam.GiftsList);

            ShowLoaderSignal.Dispatch(false);
        }

        private void OnTimerUpdate()
        {
            // Decrement then clamp at zero: 1 becomes 0, and a start of 0 stays 0 instead of going
            // to -1.
            _remainingSeconds -= 1;
            _remainingSeconds = Math.Max(0, _remainingSeconds);

            // On reaching zero the timer detaches itself and the calculating animation starts, yet
            // the view still receives the final 0 below.
            if (_remainingSeconds <= 0)
            {
                UnsubscribeFromTimer();
                View.StartCalculatingResultsAnimation();
            }

            View.UpdateRemainingTime(_remainingSeconds);
        }

        private void SetLeaderboardView(Tournament currentTournament)
        {
            string loginKey = LoginResponseContainer.LoginResponse.Key;
            string tournamentId = currentTournament.Id;
            // The explanation shows on start only the first time this login key opens this
            // tournament; the flag is saved before the leaderboard loads, so a failed load still
            // counts as shown.
            bool showExplanationOnStart = !SaveManager.GetHasShownTournamentPopup(loginKey, tournamentId);
            SaveManager.SetHasShownTournamentPopup(loginKey, tournamentId, true);

            if (currentTournament.IsEligibleForTournament)
            {
                TournamentsService.GetTournamentLeaderboard(currentTournament.Id)
                    .Then((leaderboardResponse) =>
                    {
                        TournamentLeaderboard leaderboard = leaderboardResponse.Leaderboard;
                        if (leaderboard == null)
                        {
                            OnFailed(new NullReferenceException("Tournament leaderboard is null"));
                            return;
                        }

                        _lastLeaderBoardPositionPrizes = leaderboard.LeaderBoardPositionPrize;

                        // Both a missing leaderboard and missing prize tiers end in OnFailed,
                        // leaving the view unchanged.
                        if (_lastLeaderBoardPositionPrizes == null)
                        {
                            OnFailed(new NullReferenceException("Tournament leaderboard prizes is null"));
                            return;
                        }

                        // The leaderboard's remaining time replaces the tournament's value that
                        // the timer was started with.
                        _remainingSeconds = leaderboardResponse.RemaningTimeInSec;
                        List<TournamentLeaderboardPlayerData> positionData = ConvertToLeaderboardPlayers(leaderboard.Positions);
                        _leaderboardItems.Clear();

                        // Example: tiers [Equal 1, Between 2..10] with players ranked 1 to 12 give
                        // tier 0 header, rank 1, tier 1 header, ranks 2 to 10; ranks 11 and 12
                        // match no tier and are not listed.
                        for (int i = 0; i < _lastLeaderBoardPositionPrizes.Count; i++)
                        {
                            TournamentLeaderboardPositionPrize prizeTier = _lastLeaderBoardPositionPrizes[i];
                            TournamentViewData prizeTierItem = ConvertTierToLeaderboardItemView(prizeTier, i);
                            _leaderboardItems.Add(prizeTierItem);

                            List<TournamentViewData> playersInItemView = GetPlayersInTier(i, prizeTier, positionData);
                            _leaderboardItems.AddRange(playersInItemView);
                        }

                        ShowLoaderSignal.Dispatch(false);
                        View.HideLeaderboardDisabledView();
                        View.ShowLeaderboardView();
                        // ToList hands the view a separate list, so a later Clear and rebuild of
                        // the field does not change what the view already holds.
                        View.InitializeLeaderboard(_leaderboardItems.ToList());
                        View.ShowContentView(showExplanationOnStart);
                    })
                    .Catch(OnFailed);

            }
            else
            {
                // Ineligible players skip the request and see the disabled leaderboard with the
                // minimum entry score.
                ShowLoaderSignal.Dispatch(false);
                View.HideLeaderboardView();
                View.ShowLeaderboardDisabledView(currentTournament.MinScoreForEntry);
                View.ShowContentView(showExplanationOnStart);
            }
        }

        private void OnViewCloseClicked()
        {
            UnsubscribeFromEvents();
            // Analytics run first because they read the view's current PopupStateType, which
            // decides which close event is sent.
            SendAnalytics();
            InputManager.UnlockInput(_inputLock);

            // The claim signal fires only when the claim view is open and SetClaimPrizeView
            // recorded a tournament id.
            if (View.PopupStateType == TournamentPopupStateType.ClaimViewOpen && !_claimTournamentGiftSignalParam.TournamentId.IsNullOrEmpty())
            {
                ClaimTournamentPrizesSignal.Dispatch(_claimTournamentGiftSignalParam);
            }

            ShowLoaderSignal.Dispatch(false);
            View.StopCalculatingResultsAnimation();
            CloseView(View);
        }

        private void SendAnalytics()
        {
            // The two checks are independent; a state that is neither a leaderboard nor the claim
            // view sends no close event.
            bool isLeaderboardBeingShown = View.PopupStateType == TournamentPopupStateType.LeaderboardLocked ||
                                           View.PopupStateType == TournamentPopupStateType.LeaderboardOpen;
            if (isLeaderboardBeingShown)
            {
                SendLeaderboardPopupViewClosedEvent();
            }

            if (View.PopupStateType == TournamentPopupStateType.ClaimViewOpen)
            {
                SendTournamentPrizeViewClose();
            }
        }

        private void SendTournamentPrizeViewOpen(long userScore, string prizeAmountJson)
        {
            AnalyticsManager.LogPopupOpened(MessagePopup.PopupType.TournamentPrize,
                PopupTrigger.None, -1, string.Empty, prizeAmountJson, userScore);
        }

        private void SendTournamentPrizeViewClose()
        {
            // Unlike the open event, which gets its values as arguments, the close event uses the
            // stored gift JSON and score fields.
            AnalyticsManager.LogPopupClosed(MessagePopup.PopupType.TournamentPrize,
                AnalyticsManager.ExtraData.Empty, PopupTrigger.None, -1, string.Empty,
                _tournamentGiftInformationJson, _playerScore);
        }

        private void SendLeaderboardPopupViewClosedEvent()
        {
            bool isLocked = View.PopupStateType == TournamentPopupStateType.LeaderboardLocked;
            // Rank and tier name come from the last leaderboard build; the locked flag follows the
            // view's state.
            AnalyticsManager.LogTournamentLb(_tournamentId, _leaderboardId, PopupData.Trigger, isLocked,
                _currentPlayerRank,
                _currentPlayerTierName, _explanationClicksAmount);
        }

        private void OnFailed(Exception exception)
        {
            // Failures are written to the debugger and to a Crashlytics custom log only; nothing
            // in the view is changed here.
            Debugger.Log(exception.Message, Debugger.LogLevelType.Error);
            CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.TournamentPopup,
                "FailedToLoadPopup", exception.Message);
        }

        private Dictionary<TournamentActionType, TournamentActionViewData> ConvertToActionViewData(
            System.Collections.ObjectModel.ReadOnlyCollection<TournamentAction> tournamentActions)
        {
            Dictionary<TournamentActionType, TournamentActionViewData> dictionary =
                new Dictionary<TournamentActionType, TournamentActionViewData>();

            if (tournamentActions == null)
            {
                return dictionary;
            }

            foreach (TournamentAction tournamentAction in tournamentActions)
            {
                List<ActionInfo> actionInfos = tournamentAction.ActionInfo;
                // Actions with a null or short info list are skipped; index 0 supplies the seen
                // amount and text, index 1 the earned ones, and further entries are ignored.
                if (actionInfos == null || actionInfos.Count < 2)
                {
                    continue;
                }

                ActionInfo seenInfoData = actionInfos[0];
                ActionInfo earnedInfoData = actionInfos[1];

                TournamentActionViewData viewData = new TournamentActionViewData(
                    seenInfoData.Amount,
                    earnedInfoData.Amount,
                    seenInfoData.Description,
                    earnedInfoData.Description);

                // Dictionary.Add throws if two actions share an ActionType.
                dictionary.Add(tournamentAction.ActionType, viewData);
            }

            return dictionary;
        }

        private TournamentViewData ConvertPositionDataToLeaderboardItemView(TournamentLeaderboardPlayerData playerData, int tierId)
        {
            TournamentViewData result = new TournamentViewData(playerData);
            // The current-player flag is recomputed by comparing the player's SecretKey with the
            // position's PlayerId, and the tier id ties the row to its header.
            result.IsCurrentPlayer = CurrentPlayer.SecretKey == playerData.PositionData.PlayerId;
            result.PlayerTierId = tierId;
            return result;
        }

        private TournamentViewData ConvertTierToLeaderboardItemView(TournamentLeaderboardPositionPrize prizeTier, int tierId)
        {
            // A header row wraps an empty player record and carries the tier id, name and
            // valuables amount instead.
            TournamentViewData result = new TournamentViewData(new TournamentLeaderboardPlayerData())
            {
                PrizeTierViewData = new TournamentPrizeTierViewData(tierId, prizeTier.Name, prizeTier.GiftValuablesAmount)
            };

            return result;
        }

        private List<TournamentViewData> GetPlayersInTier(int tierId, TournamentLeaderboardPositionPrize tierData, List<TournamentLeaderboardPlayerData> players)
        {
            List<TournamentViewData> result = new List<TournamentViewData>();

            foreach (TournamentLeaderboardPlayerData player in players)
            {
                // Tiers may overlap: Contains, using TournamentViewData's equality, skips a row
                // already in _leaderboardItems, while the current player's tier name and rank are
                // overwritten by each matching tier, so the last match wins.
                bool isPlayerInTier = IsPlayerInTier(player.PlayerPosition, tierData);

                if (isPlayerInTier)
                {
                    TournamentViewData viewData = ConvertPositionDataToLeaderboardItemView(player, tierId);
                    bool alreadyContainsData = _leaderboardItems.Contains(viewData);
                    if (!alreadyContainsData)
                    {
                        result.Add(viewData);
                    }

                    if (player.IsCurrentPlayer)
                    {
                        _currentPlayerTierName = tierData.Name;
                        _currentPlayerRank = player.PlayerPosition;
                    }
                }
            }

            return result;
        }

        private bool IsPlayerInTier(int rank, TournamentLeaderboardPositionPrize prizeTier)
        {
            // Between includes both bounds, so Between 2 and 10 admits ranks 2 and 10; any other
            // operator value matches nobody.
            switch (prizeTier.PositionOperator)
            {
                case TournamentLeaderboardPositionOperator.Between:
                    return rank >= prizeTier.PositionOperatorValue1 && rank <= prizeTier.PositionOperatorValue2;
                case TournamentLeaderboardPositionOperator.Equal:
                    return rank == prizeTier.PositionOperatorValue1;
                case TournamentLeaderboardPositionOperator.GreaterThanOrEqual:
                    return rank >= prizeTier.PositionOperatorValue1;
                case TournamentLeaderboardPositionOperator.LesserThanOrEqual:
                    return rank <= prizeTier.PositionOperatorValue1;
            }

            return false;
        }

        private List<TournamentLeaderboardPlayerData> ConvertToLeaderboardPlayers(
            List<TournamentLeaderboardPosition> positionData)
        {
            List<TournamentLeaderboardPlayerData> items = new List<TournamentLeaderboardPlayerData>();
            // Rank is index plus one, so it comes solely from the order of the positions list: the
            // first entry is rank 1.
            for (int i = 0; i < positionData.Count; ++i)
            {
                SimplePlayer currentPlayer = LoginResponseContainer.LoginResponse.PlayerMetaData;
                bool isCurrentPlayer = currentPlayer.SecretKey == positionData[i].PlayerId;
                TournamentLeaderboardPlayerData playerData = new TournamentLeaderboardPlayerData
                {
                    PlayerPosition = i + 1,
                    PositionData = positionData[i],
                    IsCurrentPlayer = isCurrentPlayer
                };

                items.Add(playerData);
            }

            return items;
        }
    }
}
