using System;
using System.Collections.Generic;
using System.Linq;
using AnalyticsStandIn;
using AppStoreStandIn;
using GameServerStandIn;
using PirateKings.Assets.Scripts.Framework.Signals.PremiumStore;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Framework.Behaviours;
using PirateKings.Framework.Controllers.Store;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.Framework.Services;
using PirateKings.Framework.Views;
using PirateKings.FX;
using PirateKings.Input;
using TMPro;
using UnityEngine;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Product id of the special offer; purchase outcomes and purchase requests are keyed by it.
    /// </summary>
    private const string Offer = "special_offer_1";

    public StoreTests()
    {
        GameScene.Reset();
    }

    private static InputMode InputMode
    {
        get { return JellyServiceLocator.InputManager.CurrentInputMode; }
    }

    [Fact]
    public void TheStoreOpensOnItsSignalAndLogsTheOffer()
    {
        GameScene.Boot();
        GameScene.Load();

        OpenStore();

        Dictionary<string, object> open = AnalyticsEndpoint.Analytics.Events.Single(e => e.Name == "store_open").Fields;
        // The button name and extra data come from the signal data that OpenStore sends; the offer
        // name is the current special offer's.
        Assert.Equal(new object[] { "wheel", "promo-7", Offer }, new[] { open["button"], open["promo_popup_extra_data"], open["special_offer_name"] });
        // The remaining time must fall between 23:59:00 and 23:59:59, which holds only while the
        // offer's end is just under a day away.
        Assert.Matches("^23:59:[0-5][0-9]$", (string)open["special_offer_remaining_time"]);
        Assert.True(JellyServiceLocator.TopWoodBar.IsOpen);
        Assert.True(GameScene.Get<TopWoodBar>().GetField<GameObject>("_premiumStorePanel").activeSelf);
    }

    // The scene's chest animation calls ShowPurchasedItems and HidePurchasedItems from its clip
    // events, then leaves its end state.
    [Theory]
    [InlineData(1, "_oneItemLayout", "play_one_item_purchased")]
    [InlineData(3, "_threeItemsLayout", "play_three_item_purchased")]
    [InlineData(4, "_fourItemsLayout", "play_four_item_purchased")]
    public void APaidOfferIsGrantedPlaysItsAnimationAndReleasesAtTheSequenceEnd(int count, string layoutField, string itemsTrigger)
    {
        GameScene.Boot();
        // The shield item is appended and the list is then cut to its first count items, so the
        // shield survives only when count reaches the new length.
        GameServer.Current.SpecialOffer.Items.Add(new BundleItem { Valuable = PlayerResourceType.Shields, Amount = 1 });
        GameServer.Current.SpecialOffer.Items = GameServer.Current.SpecialOffer.Items.Take(count).ToList();
        GameScene.Load();
        AppStore.SetPurchaseOutcome(Offer, AppStore.Outcome.Paid);

        JellyServiceLocator.GetSignal<PurchaseSpecialOfferBundleSignal>().Dispatch();
        GameScene.Step(0.2f);

        BundlePurchasedAnimationController chest = GameScene.Get<PremiumStoreFxManager>().GetField<BundlePurchasedAnimationController>("_bundlePurchasedAnimation");
        TextMeshProUGUI[] amounts = chest.GetField<StoreBundleItemsLayout>(layoutField).GetField<TextMeshProUGUI[]>("_itemAmountTexts");
        // Paid: the server's cash goes from 10,000 to 110,000, and the first amount text shows the
        // gain shortened as 100K.
        Assert.Equal(110000, GameServer.Current.Player.Cash);
        Assert.Equal("110,000", GameScene.Get<GUIManager>().GetField<UnityEngine.UI.Text>("_cashText").text);
        Assert.Equal(count, amounts.Count(text => text.gameObject.activeSelf));
        Assert.Equal("100K", amounts[0].text);
        // The two methods are called by hand in order. After them no amount text is shown, and
        // input stays at None until the sequence ends.
        chest.ShowPurchasedItems();
        chest.HidePurchasedItems();
        Assert.Equal(new[] { "play_chest_animation", itemsTrigger }, chest.GetComponent<Animator>().Triggers);
        Assert.DoesNotContain(amounts, text => text.gameObject.activeSelf);
        Assert.Equal(InputMode.None, InputMode);

        // Passing through the end state to Idle is what returns input to All.
        chest.GetComponent<Animator>().SetState(nameof(SpecialOfferBundlePurchaseAnimationEnd));
        chest.GetComponent<Animator>().SetState("Idle");

        Assert.Equal(InputMode.All, InputMode);
    }

    // Unpaid (the app store's default), refused by the app store, paid but the server is out of
    // reach, or paid for an offer that ended: nothing is granted and input is given back; only a
    // failure says so.
    [Theory]
    [InlineData(AppStore.Outcome.Cancelled, false, null)]
    [InlineData(AppStore.Outcome.Failed, false, PirateKingStrings.SimpleTextPopup.PurchaseFailure)]
    [InlineData(AppStore.Outcome.Paid, true, PirateKingStrings.SimpleTextPopup.PurchaseFailure)]
    [InlineData(AppStore.Outcome.Paid, false, PirateKingStrings.SimpleTextPopup.PurchaseFailure, true)]
    public void AnUngrantedPurchaseUnlocksInputAndGrantsNothing(AppStore.Outcome outcome, bool serverDown, string message, bool offerEnded = false)
    {
        if (offerEnded)
        {
            // The offer ended ten seconds before Boot, so it is already over when it is bought.
            GameServer.Current.SpecialOffer.EndTimeUtc = DateTime.UtcNow.AddSeconds(-10);
        }

        GameScene.Boot();
        GameScene.Load();
        if (outcome != AppStore.Outcome.Cancelled)
        {
            AppStore.SetPurchaseOutcome(Offer, outcome);
        }

        GameServer.Current.ConnectionFailure = serverDown;
        JellyServiceLocator.GetSignal<PurchaseSpecialOfferBundleSignal>().Dispatch();
        GameScene.Step(0.2f);

        // Whatever the outcome, the product is requested from the app store exactly once.
        Assert.Equal(new[] { Offer }, AppStore.PurchaseRequests);
        // Cash stays at the login's 10,000. The popup text is null for a cancel and the failure
        // string otherwise.
        Assert.Equal(10000, GameServer.Current.Player.Cash);
        Assert.Equal(message, GameScene.Get<PopupManager>().GetField<TextMeshProUGUI>("_textMessageText").text);
        Assert.Equal(InputMode.All, InputMode);
    }

    [Theory]
    [InlineData("none")]
    [InlineData("expired")]
    [InlineData("bought")]
    public void TheStoreLogsNoOfferWhenThereIsNone(string offer)
    {
        GameScene.Boot();
        // Three ways to have no live offer: the server sends none, it ended a second ago, or it
        // was bought before the store opens.
        if (offer == "none")
        {
            GameServer.Current.SpecialOffer = null;
        }
        else if (offer == "expired")
        {
            GameServer.Current.SpecialOffer.EndTimeUtc = DateTime.UtcNow.AddSeconds(-1);
        }

        GameScene.Load();
        if (offer == "bought")
        {
            AppStore.SetPurchaseOutcome(Offer, AppStore.Outcome.Paid);
            JellyServiceLocator.GetSignal<PurchaseSpecialOfferBundleSignal>().Dispatch();
            GameScene.Step(0.2f);
        }

        OpenStore();

        Dictionary<string, object> open = AnalyticsEndpoint.Analytics.Events.Single(e => e.Name == "store_open").Fields;
        // Both offer fields are logged as empty strings rather than left out.
        Assert.Equal(new object[] { "", "" }, new[] { open["special_offer_name"], open["special_offer_remaining_time"] });
    }

    [Fact]
    public void ThePromoPopupShowsItsOfferReportsItAndBuysOnTheButton()
    {
        GameScene.Boot();
        GameScene.Load();

        BasePopupView view = ShowPopup(PopupNamesType.TriggeredPromo, "Only today!");

        // "+25,000" is the 25000 amount from ShowPopup, formatted with a sign; the spins container
        // stays hidden for a cash pack.
        Assert.Equal(new[] { "Only today!", "4.99", "USD", "+25,000" }, Texts(view, "_messageTextUgui", "_priceTextUgui", "_priceCurrencyTextUgui", "_cashAmountTextUgui"));
        Assert.False(view.GetField<GameObject>("_spinsContainer").activeSelf);
        // Showing the popup reports its sale type to the server.
        Assert.Contains(GameServer.Current.Requests, request => request.Name == "ReportSalesShown" && (string)request.Args[0] == "flash");
        // Input is limited to UGUI while the popup is up and returns to All once it closes.
        Assert.Equal(InputMode.UGuiOnly, InputMode);

        // SendMessage calls the button handler by name, as the button itself would.
        view.SendMessage("OnPurchaseButton");
        GameScene.Step(0.2f);

        Assert.Equal(new[] { "cash_pack_1" }, AppStore.PurchaseRequests);
        // Unity's == reports a destroyed object as null, which Assert.Null would not detect, so
        // this checks that the popup was destroyed.
        Assert.True(view == null);
        // No outcome was set for cash_pack_1, so the purchase is not paid and cash stays at
        // 10,000.
        Assert.Equal(10000, GameServer.Current.Player.Cash);
        Assert.Equal(InputMode.All, InputMode);
    }

    [Fact]
    public void TheUpsalePopupShowsBothPricesAndAPaidBuyRefreshesTheSpins()
    {
        GameScene.Boot();
        GameServer.Current.Variables.upsale_msg = "Take the bigger chest!";
        GameScene.Load();
        AppStore.SetPurchaseOutcome("spins_pack_1", AppStore.Outcome.Paid);

        BasePopupView view = ShowPopup(PopupNamesType.Upsale, null);

        // The new product's 9.99 EUR and the old 4.99 both show, together with the item's 100
        // spins.
        Assert.Equal(new[] { "Take the bigger chest!", "9.99", "EUR", "4.99", "+100" }, Texts(view, "_messageTextUgui", "_priceTextUgui", "_priceCurrencyTextUgui", "_oldPriceTextUgui", "_spinsAmountTextUgui"));
        Assert.Equal(InputMode.UGuiOnly, InputMode);

        view.SendMessage("OnPurchaseButton");
        GameScene.Step(0.2f);

        // Worked: 50 spins at login plus the pack's 100 gives 150, on the server and in the bar.
        Assert.Equal(150, GameServer.Current.Spins);
        Assert.Equal("150", GameScene.Get<SpinBar>().GetField<TextMeshProUGUI>("_spinsText").text);
        Assert.True(view == null);
        Assert.Equal(InputMode.All, InputMode);
    }

    // An empty message keeps the prefab's; once closed, the popup no longer answers the back key.
    [Theory]
    [InlineData(PopupNamesType.TriggeredPromo, false)]
    [InlineData(PopupNamesType.TriggeredPromo, true)]
    [InlineData(PopupNamesType.Upsale, false)]
    [InlineData(PopupNamesType.Upsale, true)]
    public void APopupClosesOnItsCloseButtonOrTheBackKey(PopupNamesType name, bool backKey)
    {
        GameScene.Boot();
        GameScene.Load();
        // The prefab's text is set before ShowPopup instantiates it, so the created copy starts
        // with it.
        GameObject prefab = (GameObject)GameScene.Get<PopupPrefabsHolder>().GetPopupIntantiateData(name).PrefabObject;
        prefab.GetComponent<BasePopupView>().GetField<TextMeshProUGUI>("_messageTextUgui").text = "Treasure awaits";
        BasePopupView view = ShowPopup(name, "");
        Assert.Equal("Treasure awaits", Texts(view, "_messageTextUgui")[0]);

        if (backKey)
        {
            Input.SetKeyDown(KeyCode.Escape);
        }
        else
        {
            view.SendMessage("OnCloseButton");
        }

        GameScene.Step(0.1f);
        // A second Escape after the close has no effect: only one popup_closed event is logged and
        // no exception appears.
        Input.SetKeyDown(KeyCode.Escape);
        GameScene.Step(0.1f);

        Assert.True(view == null);
        Assert.Equal(InputMode.All, InputMode);
        Assert.Single(AnalyticsEndpoint.Analytics.Events, e => e.Name == "popup_closed");
        Assert.DoesNotContain(GameScene.Log, line => line.StartsWith("Exception"));
    }

    private static void OpenStore()
    {
        JellyServiceLocator.GetSignal<ShowPremiumStoreSignal>().Dispatch(new ShowPremiumStoreSignalData("wheel", "promo-7"));
        GameScene.Step(GameScene.Frame);
    }

    // The promo popup sells the cash pack; the upsale popup offers the spins pack instead of it.
    private static BasePopupView ShowPopup(PopupNamesType name, string message)
    {
        // For Upsale, the first product, cash_pack_1 in USD, is the old offer; the second,
        // spins_pack_1 in EUR, is the one that is bought.
        PopupData data = name == PopupNamesType.TriggeredPromo
            ? new TriggeredPromoPopupData(new PremiumItem { ID = "cash_pack_1", Type = InAppType.Cash, Amount = 25000, SaleType = "flash" }, message)
            : new UpsalePopupData(new ShopProduct { ID = "cash_pack_1", CurrencyCode = "USD" }, new ShopProduct { ID = "spins_pack_1", CurrencyCode = "EUR" },
                new PremiumItem { ID = "spins_pack_1", Type = InAppType.Spins, Amount = 100 });
        GameScene.Get<PopupManager>().ShowPopup(name, data);
        GameScene.Step(GameScene.Frame);
        // The shown view is found as the first BasePopupView under that popup's layer, and reads
        // null once destroyed.
        return GameScene.Get<PopupPrefabsHolder>().GetPopupIntantiateData(name).PopupLayer.GetComponentInChildren<BasePopupView>();
    }

    private static string[] Texts(BasePopupView view, params string[] fields)
    {
        return fields.Select(field => view.GetField<TextMeshProUGUI>(field).text).ToArray();
    }
}
