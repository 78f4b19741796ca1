/*
 * Integration tests that boot the whole game scene against a test game server, then drive it
 * through signals, pointer handlers and simulated time to check gift claims, the gifting and
 * friends-connect panels, share text, app close, animator state behaviours, avatar receive data,
 * quest completion and popups. The constructor resets, boots and loads the scene before each test
 * and subscribes to the gifting event bus, so every claim outcome is collected in _claims.
 * OpenGifting and Claim dispatch a signal and then step time so the server's deferred reply is
 * applied before any assert runs. Many asserts read private fields by name through GetField, so
 * renaming one of those fields breaks the test that reads it.
 */
using System.Collections.Generic;
using System.Linq;
using AnalyticsStandIn;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using GameServerStandIn;
using PirateKings.Assets.Scripts.Framework.BootStrapper;
using PirateKings.Assets.Scripts.Framework.Signals.FriendsConnect;
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Chests;
using PirateKings.Framework.Behaviours;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.PirateQuests;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Signals.ShareGame;
using PirateKings.Framework.Views;
using PirateKings.Game.Events;
using PirateKings.Game.Wheel;
using PirateKings.Input;
using ShareSheetStandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Web_Service.ServerObjects.DataObjects;
using Xunit;

public class GiftsShareCloseTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this list starts empty each time; each entry
    /// is "giftId isSuccess", with "null" standing in the id when the event carries no gift.
    /// </summary>
    private readonly List<string> _claims = new List<string>();

    public GiftsShareCloseTests()
    {
        // Reset comes first so server, analytics and scene state from an earlier test cannot leak
        // in; the subscription below needs the loaded view's context, so it must follow Load.
        GameScene.Reset();
        GameScene.Boot();
        GameScene.Load();
        ((MainGameContext)GameScene.View.context).GetInstance<IGiftingEventBus>().GiftClaimed +=
            (gift, isSuccess) => _claims.Add((gift == null ? "null" : gift.GiftId) + " " + isSuccess);
    }

    [Fact]
    public void AClaimedCashGiftRaisesTheCashShownAndReportsTheClaim()
    {
        OpenGifting();

        Claim("gift-2");

        // Claiming gift-2 leaves 35000 cash on the server, and the GUI shows it with thousands
        // separators as "35,000"; both must agree.
        Assert.Equal("35,000", GameScene.Get<GUIManager>().GetField<Text>("_cashText").text);
        Assert.Equal(35000, GameServer.Current.Player.Cash);
        Assert.Equal(new[] { "gift-2 True" }, _claims);
        // Single fails if gift_claimed was logged zero times or more than once; its "from" field
        // carries the sender key of the claimed gift.
        var claimed = AnalyticsEndpoint.Analytics.Events.Single(e => e.Name == "gift_claimed");
        Assert.Equal("key-anne", claimed.Fields["from"]);
    }

    [Theory]
    [InlineData(GiftValuableType.Spins, 5, "55")]
    [InlineData(GiftValuableType.SlotCoin, 3, "3")]
    [InlineData(GiftValuableType.Shield, 1, "1")]
    public void AClaimedGiftRefreshesTheBarOfItsValuable(GiftValuableType valuable, int amount, string shown)
    {
        // Replaces the first valuable of the first gift on the server before the fetch, so the
        // gifting data the game receives carries the valuable under test.
        GameServer.Current.Gifts[0].Valuables[0] = new GiftValuableAmountData { Valuable = valuable, Amount = amount };
        OpenGifting();

        Claim("gift-1");

        // Each valuable refreshes a different view: spins on the spin bar text, slot coins on the
        // slot machine text, and shields as the number of active shield objects. A claim of 5
        // spins showing "55" means the bar started at 50.
        string text = valuable == GiftValuableType.Spins ? GameScene.Get<SpinBar>().GetField<TextMeshProUGUI>("_spinsText").text
            : valuable == GiftValuableType.SlotCoin ? GameScene.Get<SlotMachine>().GetField<TextMeshProUGUI>("_coinsText").text
            : GameScene.Get<GUIManager>().Shields.Count(shield => shield.gameObject.activeSelf).ToString();
        Assert.Equal(shown, text);
    }

    [Theory]
    [InlineData("gift-9", true)]
    [InlineData("gift-1", false)]
    public void AnUnknownOrRefusedGiftReportsAFailedClaim(string giftId, bool fetched)
    {
        // "gift-9" is fetched but unknown in the gift data, while "gift-1" is claimed with no data
        // fetched at all; both must report a null gift with False and log no gift_claimed.
        if (fetched)
        {
            OpenGifting();
        }

        Claim(giftId);

        Assert.Equal(new[] { "null False" }, _claims);
        Assert.DoesNotContain(AnalyticsEndpoint.Analytics.Events, e => e.Name == "gift_claimed");
    }

    [Fact]
    public void GiftingWithNoDataFailsAndFetchesThenOpensAndFriendsConnectOpensItsPanel()
    {
        TopWoodBar bar = GameScene.View.TopWoodBar;
        // With no gift data yet, the first open request does not open the bar; it sends a
        // GetGiftData request instead.
        JellyServiceLocator.GetSignal<OpenGiftingViewSignal>().Dispatch("inbox");
        Assert.False(bar.IsOpen);
        Assert.Equal("GetGiftData", GameServer.Current.Requests.Last().Name);

        // OpenGifting repeats the open request after the fetch reply arrives, and this time the
        // bar opens on the gifting panel.
        OpenGifting();
        Assert.True(bar.IsOpen);
        Assert.True(bar.GetField<GameObject>("_giftingPanel").activeSelf);

        // Opening friends connect on the same bar swaps panels: its panel turns on and the gifting
        // panel turns off.
        JellyServiceLocator.GetSignal<OpenFriendsConnectSignal>().Dispatch("menu");
        Assert.True(bar.GetField<GameObject>("_friendsConnectPanel").activeSelf);
        Assert.False(bar.GetField<GameObject>("_giftingPanel").activeSelf);
    }

    [Theory]
    [InlineData(ShareGameEvent.MainMenuClick, "Come play with me!", "Spin the wheel, raid islands and become the richest pirate on the seas!", "MenuButton")]
    [InlineData(ShareGameEvent.PromoPopupClick, "Come play with me!", "Spin the wheel, raid islands and become the richest pirate on the seas!", "PromoPopup")]
    [InlineData(ShareGameEvent.Steal, "Treasure raided!", "I just raided a pirate's treasure! Come and try to get it back!", "Steal")]
    [InlineData(ShareGameEvent.AttackShield, "My cannonball hit a shield!", "They blocked me this time, but I'll be back. Join the fight!", "Attack")]
    [InlineData(ShareGameEvent.AttackDamage, "Direct hit!", "I just blasted a pirate's island! Think you can stop me?", "Attack")]
    [InlineData(ShareGameEvent.AttackDestroy, "Island wrecked!", "I just smashed a pirate's island to pieces! Come and fight me!", "Attack")]
    public void AShareForEachGroupOfEventsPicksItsTitleAndTextAndEndsWithTheLink(ShareGameEvent shareEvent, string title, string text, string trigger)
    {
        // The title and text depend on the event group, the shared text is the body followed by a
        // space and the join link, and the analytics trigger groups events so all three attack
        // outcomes report "Attack".
        JellyServiceLocator.GetSignal<ShareGameSignal>().Dispatch(shareEvent);

        Assert.Equal(title, ShareSheet.LastTitle);
        Assert.Equal(text + " https://example.com/join", ShareSheet.LastText);
        Assert.Equal(trigger, AnalyticsEndpoint.Analytics.Events.Single(e => e.Name == "share_game").Fields["trigger"].ToString());
        // The dispatch also writes a log line naming the event, checked as a member of the scene's
        // captured log.
        Assert.Contains("Log: ShareGame: [" + shareEvent + "]", GameScene.Log);
    }

    [Fact]
    public void CloseQuitsOneSecondLaterAndNotBefore()
    {
        // Closing blocks all input, hides the popup background and logs end_session at once, while
        // the quit itself waits.
        JellyServiceLocator.GetSignal<CloseApplicationSignal>().Dispatch();

        Assert.Equal(InputMode.None, JellyServiceLocator.InputManager.CurrentInputMode);
        Assert.False(GameScene.Get<PopupManager>().GetField<GameObject>("_background").activeSelf);
        Assert.Contains(AnalyticsEndpoint.Analytics.Events, e => e.Name == "end_session");
        // 0.9 seconds is still short of the one-second delay, so no quit yet; the extra 0.2 brings
        // the total to 1.1 seconds and the quit follows.
        GameScene.Step(0.9f);
        Assert.False(Application.QuitRequested);
        GameScene.Step(0.2f);
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void EachStateBehaviourRaisesItsEventWhenTheAnimatorEntersOrLeavesItsState()
    {
        List<string> raised = new List<string>();
        // _giftType is set so the Ended event reports Shields as its resource type.
        PlayerResourcesStatusBarUpdateAnimationEnded resources = new PlayerResourcesStatusBarUpdateAnimationEnded { _giftType = PlayerResourceType.Shields };
        resources.Ended += type => raised.Add("resources " + type);
        ClaimBarHiddenBehaviour claimBar = new ClaimBarHiddenBehaviour();
        claimBar.StateEntered += () => raised.Add("claim bar entered");
        claimBar.StateExited += () => raised.Add("claim bar exited");
        BuyFasterMinersButtonHideEnd hide = new BuyFasterMinersButtonHideEnd();
        hide.ButtonIsHidden += () => raised.Add("hidden");
        PickAxeAnimationEndedBehavior pickAxe = new PickAxeAnimationEndedBehavior();
        pickAxe.PickAxeAnimationEnded += () => raised.Add("pick axe");
        TextMessageFadeInEnd fadeIn = new TextMessageFadeInEnd();
        fadeIn.FadeInEnded += () => raised.Add("fade in");
        TextMessageFadeOutEnd fadeOut = new TextMessageFadeOutEnd();
        fadeOut.FadeOutEnded += () => raised.Add("fade out");
        SpecialOfferBundlePurchaseAnimationEnd bundle = new SpecialOfferBundlePurchaseAnimationEnd();
        bundle.End += () => raised.Add("bundle");
        SpecialOfferLockedAnimationEnd locked = new SpecialOfferLockedAnimationEnd();
        locked.End += () => raised.Add("locked");
        WheelSegmentIconExchangeEnd exchange = new WheelSegmentIconExchangeEnd();
        exchange.End += () => raised.Add("exchange");
        Animator animator = GameScene.Get<ButtonRingController>().GetField<Animator>("_featureLockedEffectnimator");

        // Each behaviour gets a state of its own, entered and then left for Idle, with "|" written
        // between entering and leaving so the expected string shows which event fired on which
        // side.
        foreach (StateMachineBehaviour behaviour in new StateMachineBehaviour[] { resources, claimBar, hide, pickAxe, fadeIn, fadeOut, bundle, locked, exchange })
        {
            // State names come from raised.Count, which grows by at least one each pass: the first
            // state is "State0", and after "|" and "resources Shields" the next is "State2", so no
            // name repeats.
            animator.AddBehaviour("State" + raised.Count, behaviour);
            animator.SetState("State" + raised.Count);
            raised.Add("|");
            animator.SetState("Idle");
        }

        // Only the claim bar raises an event on entering; it and every other behaviour raise
        // theirs on leaving, so those events appear after the "|" of their own pass.
        Assert.Equal("| resources Shields claim bar entered | claim bar exited | hidden | pick axe | fade in | fade out | bundle | locked | exchange",
            string.Join(" ", raised));
    }

    [Fact]
    public void AnAvatarToReceiveComesFromABoughtAvatarOrAVideoBonus()
    {
        BuyPirateAvatarResponse bought = new BuyPirateAvatarResponse { PirateAvatar = "2_common_pirate_avatar", ChestID = 7, IsNew = true };

        // A bought avatar keeps the response's chest id with an Avatar chest; the video bonus
        // wraps the same purchase but yields a Wooden chest whose id is TotalVideosWatched, 4, not
        // the purchase's 7.
        PirateAvatarReceiveSequenceData fromPurchase = PirateAvatarReceiveSequenceData.FromAvatarBoughtResponse(bought);
        PirateAvatarReceiveSequenceData fromVideo = PirateAvatarReceiveSequenceData.FromVideoBonusClaimResponse(
            new VideoBonusClaimResponse { Prize = new VideoBonusPrize { BuyChestResponse = bought }, TotalVideosWatched = 4 });

        Assert.Equal((ChestType.Avatar, 7, "2_common_pirate_avatar", true), (fromPurchase.ChestType, fromPurchase.ChestID, fromPurchase.PirateAvatar, fromPurchase.IsNew));
        Assert.Equal((ChestType.Wooden, 4, "2_common_pirate_avatar", true), (fromVideo.ChestType, fromVideo.ChestID, fromVideo.PirateAvatar, fromVideo.IsNew));
    }

    [Theory]
    [InlineData(5, true)]
    [InlineData(4, false)]
    public void AQuestWithProgressAtItsGoalIsComplete(int progress, bool completed)
    {
        // Completion means progress has reached the goal: 5 of 5 is complete, 4 of 5 is not.
        Assert.Equal(completed, new PirateQuest { QuestProgress = progress, QuestGoal = 5 }.IsCompleted);
    }

    [Fact]
    public void ThePopupManagerOpensEachPopupOnceFromItsPrefabAndTheViewsShowWhatTheyAreGiven()
    {
        PopupManager popups = GameScene.Get<PopupManager>();
        // The same popup is requested twice, but its layer ends with one child, so the manager
        // instantiates it only once.
        popups.ShowPopup(PopupNamesType.WatchVideo, new EmptyPopupData());
        popups.ShowPopup(PopupNamesType.WatchVideo, new EmptyPopupData());
        WatchVideoPopupView watchVideo = GameScene.View.GetComponentInChildren<WatchVideoPopupView>();
        List<string> clicks = new List<string>();
        watchVideo.WatchVideoButtonClicked += () => clicks.Add("watch");
        watchVideo.CloseButtonClicked += () => clicks.Add("video close");

        watchVideo.WatchVideoButtonClickHandler();
        watchVideo.CloseButtonClickHandler();
        // Passing false disables the watch button component, while both click handlers still raise
        // their events in call order.
        watchVideo.SetWatchButtonActiveState(false);

        Assert.Equal(new[] { "watch", "video close" }, clicks);
        Assert.False(watchVideo.GetField<UnityEngine.UI.Button>("WatchVideoButton").enabled);
        Assert.Equal(1, GameScene.Get<PopupPrefabsHolder>().GetPopupIntantiateData(PopupNamesType.WatchVideo).PopupLayer.childCount);
        // A popup type with no prefab entry, here -1, yields null rather than instantiate data.
        Assert.Null(GameScene.Get<PopupPrefabsHolder>().GetPopupIntantiateData((PopupNamesType)(-1)));
    }

    [Fact]
    public void TheStatisticsPopupShowsItsStatisticsAndItsCloseButtonClosesIt()
    {
        PopupManager popups = GameScene.Get<PopupManager>();
        popups.ShowPopup(PopupNamesType.Statistics, new GameStatisticsData(new Statistics
        {
            GlobalCashSum = 9876543, Attacks = new ActionStatistics { Blocked = 1, Damaged = 2, Destroyed = 3 }, Defends = new ActionStatistics { Destroyed = 9 },
            TimesStolen = 12345, CashFromChestSum = 500
        }));
        StatisticsPopupView statistics = GameScene.View.GetComponentInChildren<StatisticsPopupView>();
        // Cash sums show a dollar sign and thousands separators, counts such as 12345 show none,
        // and only the damaged attack count and destroyed defend count reach these labels.
        Assert.Equal(new[] { "$9,876,543", "2", "9", "12345", "$500" }, new[] { "_globalCashSumText", "_attacksDamagedText", "_defendsDestroyedText", "_timesStolenText", "_cashFromChestSumText" }
            .Select(label => statistics.GetField<Text>(label).text));

        statistics.CloseButtonClickHandler();

        // Unity's overloaded equality reports a destroyed object as null, so this proves the close
        // handler destroyed the view.
        Assert.True(statistics == null);
        Assert.False(popups.GetField<GameObject>("_background").activeSelf);
    }

    /// <summary>
    /// The first request only fetches gift data, the 0.1 second step lets the reply arrive, and the
    /// second request then opens the panel.
    /// </summary>
    private static void OpenGifting()
    {
        JellyServiceLocator.GetSignal<OpenGiftingViewSignal>().Dispatch("inbox");
        GameScene.Step(0.1f);
        JellyServiceLocator.GetSignal<OpenGiftingViewSignal>().Dispatch("inbox");
    }

    /// <summary>
    /// Stepping 0.1 seconds lets the server's claim reply be applied before the caller asserts on
    /// cash, bars or claim events.
    /// </summary>
    private static void Claim(string giftId)
    {
        JellyServiceLocator.GetSignal<ClaimGiftSignal>().Dispatch(giftId);
        GameScene.Step(0.1f);
    }
}
