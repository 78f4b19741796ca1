/*
 * Exercises the tournament leaderboard popup, its countdown, the prize claim and the skull counter
 * effect end to end, through a booted game scene and the server state behind GameServer.Current.
 * The constructor resets and boots the scene and keeps the server's tournament record, and each
 * test edits that record before GameScene.Load so the loaded game reads the changed data. Each
 * test then opens the popup by signal, steps game time and asserts on private view fields through
 * GetField, so the field name strings must match the view classes. The helpers at the end rebuild
 * the list rows from the content children in display order.
 */
using System.Collections.Generic;
using System.Linq;
using AnalyticsStandIn;
using GameServerStandIn;
using PirateKings.Assets.Scripts.Framework.Views.Tournaments;
using PirateKings.Framework;
using PirateKings.Framework.Behaviours;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.Framework.Signals.Tournaments;
using PirateKings.Framework.Views;
using PirateKings.Game.MyPirateAvatar.Inventory;
using PirateKings.Input;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Web_Service.ServerObjects.DataObjects;
using Xunit;

public class TournamentTests
{
    /// <summary>
    /// Text of the row that closes a leaderboard, after every ranked player.
    /// </summary>
    private const string Cutoff = "Stay above this line to win prizes";

    /// <summary>
    /// Fetched once after Boot; tests change it before GameScene.Load, since changes made after
    /// loading are not shown in the first popup.
    /// </summary>
    private readonly TournamentRecord _tournament;

    public TournamentTests()
    {
        // Reset clears scene and server state left by an earlier test; Boot must follow it before
        // GameServer.Current is read.
        GameScene.Reset();
        GameScene.Boot();
        _tournament = GameServer.Current.Tournament;
    }

    [Fact]
    public void TheSignalOpensTheLeaderboardWithTheTiersInRankOrderAndThePlayerMarked()
    {
        // A score of 10 puts the player last of five, below the 15 of rank 4, which lands them in
        // the Bronze tier.
        _tournament.Scores["key-jack"] = 10;
        GameScene.Load();

        TournamentPopupView popup = Open();

        // Each tier header comes before the ranks it covers, here 1, 2 to 3 and 4 to 5, and the
        // cutoff row ends the list.
        Assert.Equal(new[] { "Gold", "1 Blackbeard 120", "Silver", "2 Calico Jack 80", "3 Anne Bonny 45", "Bronze", "4 Mary Read 15", "5 Jack 10", Cutoff }, Rows());
        TournamentLeaderboardItemView[] rows = RowViews();
        // Only index 7, the player's own row, uses the current-player skull sprite.
        Assert.Equal(new[] { false, false, false, false, false, false, false, true, false }, rows.Select(row => row.GetField<Image>("_skullImage").sprite == row.GetField<Sprite>("_currentPlayerSkullImage")));
        // The list scrolls to index 7, the player's row, counting the three tier headers among the
        // nine rows.
        Assert.Equal(7, popup.GetField<TournamentListView>("_tournamentLeaderboardListView").ScrollIndex);
        IPirateAvatarsInventory avatars = JellyServiceLocator.PirateAvatarsInventory;
        // rows[1] is rank 1, whose avatar resolves to the inventory default, and rows[3] is rank 2
        // with a named avatar.
        Assert.Same(avatars[avatars.DefaultPirateAvatarId].Icon, rows[1].GetField<Image>("_profileImage").sprite);
        Assert.Same(avatars["2_common_pirate_avatar"].Icon, rows[3].GetField<Image>("_profileImage").sprite);
        Assert.Equal("Your score: 10", Text(popup, "_playerScoreText"));
        // While the popup is open only UI input is accepted; closing must give back InputMode.All.
        Assert.Equal(InputMode.UGuiOnly, JellyServiceLocator.InputManager.CurrentInputMode);

        popup.OnExplanationViewCloseButtonClicked();
        popup.Close();
        // 1.1 seconds lets the close transition finish before the popup is looked for.
        GameScene.Step(1.1f);

        Assert.Null(Popup());
        Assert.Equal(InputMode.All, JellyServiceLocator.InputManager.CurrentInputMode);
        AnalyticsEndpoint.Event closed = AnalyticsEndpoint.Analytics.Events.Single(e => e.Name == "tournament_leaderboard");
        // The event sent on close carries rank 5, tier Bronze and locked false, since a player
        // with a score sees the open leaderboard.
        Assert.Equal(new object[] { 5, "Bronze", false }, new[] { closed.Fields["rank"], closed.Fields["tier"], closed.Fields["locked"] });
        Assert.DoesNotContain(GameScene.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
    }

    [Fact]
    public void TheCountdownTicksEachSecondAndAtZeroStartsTheCalculatingResultsLabel()
    {
        _tournament.Scores["key-jack"] = 10;
        // An end time of 3 gives a three second countdown from load.
        _tournament.EndTime = 3;
        GameScene.Load();

        TournamentPopupView popup = Open();
        Assert.Equal("00:00:03", Text(popup, "_remainingTimeText"));
        GameScene.Step(1f);
        Assert.Equal("00:00:02", Text(popup, "_remainingTimeText"));

        // Waits at most 3 seconds of game time for the calculating label to get text.
        GameScene.StepUntil(() => Text(popup, "_calculatingResultsText") != string.Empty, 3f);
        Assert.Equal("00:00:00", Text(popup, "_remainingTimeText"));
        Assert.Equal("Calculating results", Text(popup, "_calculatingResultsText"));
        // At zero the time panel hides, and every half second the label gains one more dot.
        Assert.False(popup.GetField<GameObject>("_remainingTimePanel").activeSelf);
        GameScene.Step(0.5f);
        Assert.Equal("Calculating results.", Text(popup, "_calculatingResultsText"));
    }

    [Fact]
    public void AnIneligiblePlayerSeesTheLockedViewWithTheEntryScore()
    {
        // With no score set the player is not eligible, so the locked view asks for the entry
        // score of 10.
        GameScene.Load();

        TournamentPopupView popup = Open();

        Assert.Equal("Collect 10", Text(popup, "_skullsAmountToCollectText"));
        Assert.True(popup.GetField<GameObject>("_leaderboardDisabledView").activeSelf);
        Assert.False(popup.GetField<GameObject>("_leaderboardView").activeSelf);
        // The locked view never asks the server for the leaderboard.
        Assert.DoesNotContain(GameServer.Current.Requests, request => request.Name == "GetTournamentLeaderboard");

        // Closed by a request, not its button, the popup still gives the input back.
        GameScene.Get<PopupManager>().RequestPopupClose(PopupNamesType.Tournament);
        GameScene.Step(0.1f);
        Assert.Null(Popup());
        Assert.Equal(InputMode.All, JellyServiceLocator.InputManager.CurrentInputMode);
    }

    [Fact]
    public void ClosingTheWonClaimViewClaimsThroughTheServerPlaysTheEffectAndErasesTheTournament()
    {
        _tournament.Scores["key-jack"] = 10;
        // An end time of 0 means the tournament has already ended at load, so the popup opens on
        // the claim view.
        _tournament.EndTime = 0;
        GameScene.Load();
        bool returned = false;
        JellyServiceLocator.GetSignal<TournamentClaimedReturnCrmNavSignal>().AddListener(() => returned = true);

        TournamentPopupView popup = Open();
        // Rank 5 in Bronze wins 25 spins and 2 daily coins and no cash, so the cash view stays
        // hidden.
        Assert.Equal(new[] { "YOU WON", "#5", "25", "2" }, new[] { "_claimPrizeTitle", "_claimPrizePlayerRank", "_spinsPrizeAmountText", "_dailyCoinPrizeAmountText" }.Select(field => Text(popup, field)));
        Assert.False(popup.GetField<GameObject>("_cashPrizeView").activeSelf);

        popup.OnClaimPrizeButtonClicked();
        // 1.2 seconds covers the claim request and the popup close.
        GameScene.Step(1.2f);

        Assert.True(_tournament.Claimed);
        // The spin count stays at 50 because the prize arrives as a tournament gift rather than as
        // spins.
        Assert.Equal(50, GameServer.Current.Spins);
        GiftData gift = GameServer.Current.Gifts.Single(g => g.Source == GiftData.SourceType.Tournament);
        Assert.Equal(new[] { (GiftValuableType.Spins, 25), (GiftValuableType.SlotCoin, 2) }, gift.Valuables.Select(v => (v.Valuable, v.Amount)));
        ClaimTournamentGiftsFxController fx = GameScene.Get<TournamentsFxManager>().GetField<ClaimTournamentGiftsFxController>("_claimTournamentGiftsFx");
        Animator animator = fx.GetField<Animator>("_animator");
        // The claim effect is triggered once with a gift count of 2, and the second gift image
        // shows the daily coin sprite.
        Assert.Equal(new[] { "claim" }, animator.Triggers);
        Assert.Equal(2, animator.GetInteger("gifts_amount"));
        Assert.Same(fx.GetField<Sprite>("_dailyCoinSprite"), fx.GetField<Image[]>("_giftsImage")[1].sprite);
        // The return signal waits for the effect to end.
        Assert.False(returned);

        // Putting the animator in its end state is what fires the return signal.
        animator.SetState("claim_animation_end");
        GameScene.Step(0.1f);

        Assert.True(returned);
        bool erased = false;
        // After a successful claim the tournament is erased, so GetFirstTournament rejects and
        // Catch sets the flag.
        TournamentService().GetFirstTournament().Catch(e => erased = true);
        Assert.True(erased);
    }

    [Fact]
    public void ATournamentEndingDuringPlayShowsTheClaimViewAndItsPrizeComesThroughTheGiftBox()
    {
        // 200 points ranks first; the tournament ends 20 seconds into play, and stepping to 40
        // seconds passes that end while the game runs.
        _tournament.Scores["key-jack"] = 200;
        _tournament.EndTime = 20f;
        GameScene.Load();
        GameScene.StepUntil(() => Time.time >= 40f, 60f);

        TournamentPopupView popup = Open();
        Assert.True(popup.GetField<GameObject>("_claimPrizeView").activeSelf);
        // First place wins 1M cash and 100 spins.
        Assert.Equal(new[] { "YOU WON", "#1", "1M", "100" }, new[] { "_claimPrizeTitle", "_claimPrizePlayerRank", "_cashPrizeAmountText", "_spinsPrizeAmountText" }.Select(field => Text(popup, field)));
        popup.OnClaimPrizeButtonClicked();
        GameScene.Step(1.2f);
        // The claimed prize is taken by opening the gift box and claiming the tournament gift by
        // its id.
        JellyServiceLocator.GetSignal<OpenGiftingViewSignal>().Dispatch("gift box");
        GameScene.Step(0.1f);
        JellyServiceLocator.GetSignal<ClaimGiftSignal>().Dispatch("tournament-1-prize");
        GameScene.Step(0.1f);

        Assert.Equal("1,010,000", GameScene.Get<GUIManager>().GetField<Text>("_cashText").text);
        // 150 is the 50 spins the server holds plus the 100 won.
        Assert.Equal("150", GameScene.Get<SpinBar>().GetField<TextMeshProUGUI>("_spinsText").text);
    }

    [Fact]
    public void ALostTournamentShowsNoPrizesAndClaimsWithoutTheEffect()
    {
        // No score and an ended tournament means a lost tournament.
        _tournament.EndTime = 0;
        GameScene.Load();
        bool returned = false;
        JellyServiceLocator.GetSignal<TournamentClaimedReturnCrmNavSignal>().AddListener(() => returned = true);

        TournamentPopupView popup = Open();
        // A lost tournament shows the sorry title and no rank.
        Assert.Equal(new[] { "SORRY...", "" }, new[] { Text(popup, "_claimPrizeTitle"), Text(popup, "_claimPrizePlayerRank") });
        Assert.True(popup.GetField<GameObject>("_lostTournamentView").activeSelf);

        popup.OnClaimPrizeButtonClicked();
        GameScene.Step(1.2f);

        Assert.True(_tournament.Claimed);
        // A lost claim plays no effect and sends the return signal at once.
        Assert.Empty(GameScene.Get<TournamentsFxManager>().GetField<ClaimTournamentGiftsFxController>("_claimTournamentGiftsFx").GetField<Animator>("_animator").Triggers);
        Assert.True(returned);
    }

    [Fact]
    public void AFailedServerClaimIsLoggedAndGrantsNothing()
    {
        _tournament.Scores["key-jack"] = 10;
        _tournament.EndTime = 0;
        GameScene.Load();
        TournamentPopupView popup = Open();
        // The failure is switched on only after the popup has opened, so loading succeeds and only
        // the claim request fails.
        GameServer.Current.ConnectionFailure = true;

        popup.OnClaimPrizeButtonClicked();
        GameScene.Step(1.2f);

        // The logged line must match exactly, trailing space included.
        Assert.Contains("Error: Failed to claim tournament prize on server. ", GameScene.Log);
        Assert.False(_tournament.Claimed);
        Assert.Equal(50, GameServer.Current.Spins);
        Assert.Empty(GameScene.Get<TournamentsFxManager>().GetField<ClaimTournamentGiftsFxController>("_claimTournamentGiftsFx").GetField<Animator>("_animator").Triggers);
        bool kept = false;
        // The tournament is kept after a failed claim, so GetFirstTournament still resolves.
        TournamentService().GetFirstTournament().Then(tournament => kept = true);
        Assert.True(kept);
    }

    /// <summary>
    /// value2 is 0 where the operator takes one bound; only Between is given a second.
    /// </summary>
    [Theory]
    [InlineData(TournamentLeaderboardPositionOperator.Equal, 2, 0, "T 2")]
    [InlineData(TournamentLeaderboardPositionOperator.Between, 2, 4, "T 2 3 4")]
    [InlineData(TournamentLeaderboardPositionOperator.LesserThanOrEqual, 2, 0, "T 1 2")]
    [InlineData(TournamentLeaderboardPositionOperator.GreaterThanOrEqual, 4, 0, "T 4 5")]
    public void EachTierTakesTheRanksOfItsOperatorBoundsIncluded(TournamentLeaderboardPositionOperator positionOperator, int value1, int value2, string shown)
    {
        _tournament.Scores["key-jack"] = 10;
        // A single tier with no gifts replaces the tiers the server would send.
        _tournament.PrizeTiers = new List<TournamentLeaderboardPositionPrize>
        {
            new TournamentLeaderboardPositionPrize { Name = "T", PositionOperator = positionOperator, PositionOperatorValue1 = value1, PositionOperatorValue2 = value2, GiftValuablesAmount = new List<TournamentValuableGift>() }
        };
        GameScene.Load();

        Open();

        // Only the first word of each row is compared, the tier name or a rank; ranks outside the
        // tier are not listed, so Between 2 and 4 gives T 2 3 4, bounds included.
        Assert.Equal(shown, string.Join(" ", Rows().Select(row => row.Split(' ')[0])));
    }

    [Fact]
    public void ConsumingPointsFliesTheSkullWithThemThenReachesTheCounter()
    {
        GameScene.Load();
        bool reached = false;
        JellyServiceLocator.GetSignal<SkullReachedCounterSignal>().AddListener(() => reached = true);
        // A spin and then an attack earn tournament points for the effect to show, here +10.
        JellyServiceLocator.CkmClient.SpinWheel(SpinType.Normal, 1, null);
        GameScene.Step(0.1f);
        JellyServiceLocator.CkmClient.AttackFriend("key-blackbeard", IslandItemType.Ships, null);
        GameScene.Step(0.1f);

        JellyServiceLocator.GetSignal<ConsumeTournamentPointsSignal>().Dispatch();
        GameScene.Step(0.1f);

        UpdateTournamentCounterFxController fx = GameScene.Get<TournamentsFxManager>().GetField<UpdateTournamentCounterFxController>("_updateTournamentCounterFx");
        Animator animator = fx.GetField<Animator>("_animator");
        // Consuming points triggers the skull flight once, shows the points gained and turns on
        // every wheel special effect.
        Assert.Equal(new[] { "play_skull_animation" }, animator.Triggers);
        Assert.Equal("+10", Text(fx, "_receivedPointsText"));
        Assert.All(fx.GetField<SpecialWinEffect[]>("_wheelSpecialEffects"), effect => Assert.True(effect.gameObject.activeSelf));
        Assert.False(reached);

        // Reaching this animator state is what fires SkullReachedCounterSignal.
        animator.SetState("skull_reached_counter");
        GameScene.Step(0.1f);
        Assert.True(reached);

        // The points are used up by the first dispatch, so a second one adds no trigger.
        JellyServiceLocator.GetSignal<ConsumeTournamentPointsSignal>().Dispatch();
        GameScene.Step(0.1f);
        Assert.Single(animator.Triggers);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ConsumingReleasesAtOnceWithNoPointsOrNoTournament(bool noTournament)
    {
        // Without this the tournament stays but the player has no points; both cases must end at
        // once with no effect.
        if (noTournament)
        {
            GameServer.Current.Tournament = null;
        }

        GameScene.Load();
        bool reached = false;
        JellyServiceLocator.GetSignal<SkullReachedCounterSignal>().AddListener(() => reached = true);

        JellyServiceLocator.GetSignal<ConsumeTournamentPointsSignal>().Dispatch();
        GameScene.Step(0.5f);

        Assert.Empty(GameScene.Get<TournamentsFxManager>().GetField<UpdateTournamentCounterFxController>("_updateTournamentCounterFx").GetField<Animator>("_animator").Triggers);
        Assert.False(reached);
        // Only a missing tournament writes this log line.
        Assert.Equal(noTournament, GameScene.Log.Contains("Log: Consume points: Can't find tournament"));
    }


    /// <summary>
    /// Dispatches the CRM open signal and gives the popup 0.2 seconds to load before finding it.
    /// </summary>
    private static TournamentPopupView Open()
    {
        JellyServiceLocator.GetSignal<OpenTournamentLeaderboardFromCrmPopupSignal>().Dispatch();
        GameScene.Step(0.2f);
        return Popup();
    }

    /// <summary>
    /// Returns null once the popup has closed and left the scene view.
    /// </summary>
    private static TournamentPopupView Popup()
    {
        return GameScene.View.GetComponentInChildren<TournamentPopupView>();
    }

    /// <summary>
    /// Resolves the service from the scene context's bindings, the same instance the views use.
    /// </summary>
    private static ITournamentsService TournamentService()
    {
        return ((BaseMvcsContext)GameScene.View.context).GetInstance<ITournamentsService>();
    }

    /// <summary>
    /// Child order under the list content is the order the rows are shown in.
    /// </summary>
    private static TournamentLeaderboardItemView[] RowViews()
    {
        Transform content = Popup().GetField<TournamentListView>("_tournamentLeaderboardListView").GetField<Transform>("_content");
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<TournamentLeaderboardItemView>()).ToArray();
    }

    // Each row as shown: a tier's name (or the cutoff line), else rank, name and score.
    private static string[] Rows()
    {
        return RowViews().Select(row => row.GetField<GameObject>("_tierView").activeSelf
            ? Text(row, "_tierNamePrimaryText") + Text(row, "_tierNoRewardsText")
            : Text(row, "_playerRankText") + " " + Text(row, "_playerNameText") + " " + Text(row, "_playerPointsText")).ToArray();
    }

    /// <summary>
    /// Reads the text of a named TextMeshProUGUI field on any view.
    /// </summary>
    private static string Text(Component owner, string field)
    {
        return owner.GetField<TextMeshProUGUI>(field).text;
    }
}
