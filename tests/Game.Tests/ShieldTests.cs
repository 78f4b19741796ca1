using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Framework.Behaviours;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.GUI.SendShield;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Web_Service.ServerObjects.DataObjects;
using Xunit;

public class ShieldTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one and no scene
    /// or server state carries over between tests.
    /// </summary>
    public ShieldTests()
    {
        GameScene.Reset();
    }

    private static ShieldAnimation Shield => GameScene.Get<WheelAnimationManager>().Shield;

    /// <summary>
    /// Reads null when no send-shield view is under the scene view, which is how the tests check
    /// that the popup never opened or has closed; like the other properties it searches the scene
    /// on every read.
    /// </summary>
    private static SendShieldToFriendView Popup => GameScene.View.GetComponentInChildren<SendShieldToFriendView>();

    private static ParticleSystem Splash => GameScene.Get<WaterSplash>().GetField<ParticleSystem>("_splash");

    /// <summary>
    /// Names of every clip the audio manager's source has played so far, in play order, so a test
    /// can search for a sound or count its repeats.
    /// </summary>
    private static List<string> Sounds => GameScene.Get<AudioManager>().GetComponent<AudioSource>().PlayedClips.Select(clip => clip.name).ToList();

    [Fact]
    public void AShieldWonBelowTheMostFliesToTheCounterAndOneMoreShieldIsShown()
    {
        GameServer.Current.Player.Shields = 1;
        Load();
        // The target is moved after load. The expected z of 45 in the assertion below shows that
        // the flight takes x and y from the target but keeps its own depth.
        GameScene.Get<GUIManager>().ShieldTargetPosition.position = new Vector3(5f, 9f, 0f);

        SpinShield();

        Assert.Equal(new Vector3(5f, 9f, 45f), Shield.transform.position);
        Assert.Contains("ShieldGainSuccess", Sounds);
        Assert.Equal(new[] { true, true, false }, GameScene.Get<GUIManager>().Shields.Select(icon => icon.gameObject.activeSelf));
        Assert.DoesNotContain(GameScene.Log, line => line.StartsWith("Exception"));
    }

    // Both login flags and the player's own switch bring the friend popup; else the shield falls,
    // whether it came from the wheel or from a wooden chest.
    [Theory]
    [InlineData(false, false, false)]
    [InlineData(true, false, false)]
    [InlineData(false, true, true)]
    public void AtTheMostWithoutTheFourthShieldFeatureTheShieldFallsIntoTheSea(bool fourthShield, bool gifting, bool fromChest)
    {
        GameServer.Current.Player.Shields = 3;
        GameServer.Current.Variables.fourth_shield_enabled = fourthShield;
        GameServer.Current.Variables.gifting_enabled = gifting;
        // This gift holds one shield and is added before Load, so it is there to claim on the
        // chest path; the spin paths leave it unclaimed.
        GameServer.Current.Gifts.Add(new GiftData
        {
            GiftId = "chest", From = new GiftSenderData(),
            Valuables = new List<GiftValuableAmountData> { new GiftValuableAmountData { Valuable = GiftValuableType.Shield, Amount = 1 } }
        });
        Load();
        GameScene.Get<GUIManager>().ShieldTargetPosition.position = new Vector3(5f, 9f, 0f);

        if (fromChest)
        {
            // The gifting view gets a tenth of a second before the claim. This path waits only
            // until the shield animation starts, while SpinShield waits until the spin ends.
            JellyServiceLocator.GetSignal<OpenGiftingViewSignal>().Dispatch("chest");
            GameScene.Step(0.1f);
            JellyServiceLocator.GetSignal<ClaimGiftSignal>().Dispatch("chest");
            GameScene.StepUntil(() => Shield.IsPlaying());
        }
        else
        {
            SpinShield();
        }

        Assert.Equal(new[] { "bump", "shake" }, GameScene.Get<TopRightMenu>().GetField<Animator>("_animator").Triggers);
        Assert.Contains("Rotate", Shield.GetComponent<Animation>().PlayedClips);
        Assert.Contains("ShieldGainFail", Sounds);
        GameScene.StepUntil(() => !Shield.IsPlaying());
        Assert.True(Splash.isPlaying);
        Assert.Equal(new Vector3(5f, 0.3f, 45f), Splash.transform.position);
        Assert.False(Shield.gameObject.activeSelf);
        Assert.Null(Popup);
        Assert.Equal(3, GameScene.Get<GUIManager>().Shields.Count(icon => icon.gameObject.activeSelf));
    }

    [Fact]
    public void WithTheFeatureOnTheFourthShieldGoesToTheChosenFriend()
    {
        LoadAtTheMostWithTheFeature();
        SpinShield();
        SendShieldToFriendView popup = Popup;
        Assert.Equal(new[] { "Anne Bonny", "Blackbeard" }, Rows(popup).Select(row => row.GetField<TextMeshProUGUI>("_nameText").text));

        // The send button is forced off first, so the row click below is seen to enable it.
        UnityEngine.UI.Button send = popup.GetField<UnityEngine.UI.Button>("_sendButton");
        send.interactable = false;
        Rows(popup)[0].OnClicked();
        Assert.True(send.interactable);
        popup.OnSendShieldButtonClicked();
        GameScene.Step(popup.CloseAfterSendDelay + GameScene.Frame);

        Assert.Contains(GameServer.Current.Requests, request => request.Name == "SendFourthShield" && (string)request.Args[0] == "1002");
        // After the send, the chosen friend's shields on the server read 2, and the shield never
        // plays the Rotate clip that the fall uses.
        Assert.Equal(2, GameServer.Current.Others.Single(player => player.Name == "Anne Bonny").Shields);
        Assert.Null(Popup);
        Assert.False(Shield.gameObject.activeSelf);
        Assert.DoesNotContain("Rotate", Shield.GetComponent<Animation>().PlayedClips);
    }

    [Fact]
    public void ClosingTheFriendPopupWithoutSendingMakesTheShieldFall()
    {
        LoadAtTheMostWithTheFeature();
        SpinShield();

        Popup.OnClosePopupButtonClicked();
        GameScene.StepUntil(() => !Shield.IsPlaying());

        Assert.Null(Popup);
        Assert.Contains("Rotate", Shield.GetComponent<Animation>().PlayedClips);
        Assert.True(Splash.isPlaying);
        Assert.DoesNotContain(GameServer.Current.Requests, request => request.Name == "SendFourthShield");
    }

    [Fact]
    public void WithNoFriendsThePopupAsksToAddMaties()
    {
        GameServer.Current.Others.ForEach(player => player.IsFriend = false);
        LoadAtTheMostWithTheFeature();
        // The message is a UI object.
        GameObject prefab = (GameObject)GameScene.Get<PopupPrefabsHolder>().GetPopupIntantiateData(PopupNamesType.SendShield).PrefabObject;
        // The component is added on the prefab before the spin instantiates the popup, so the
        // created copy carries it.
        prefab.GetComponent<SendShieldToFriendView>().GetField<GameObject>("_noFriendsMessage").AddComponent<RectTransform>();
        SpinShield();

        // One message is placed under the messages parent, the friend chooser is hidden and the
        // list holds no rows.
        Assert.Equal(1, Popup.GetField<Transform>("_facebookMessagesParent").childCount);
        Assert.False(Popup.GetField<CanvasGroup>("_chooseFriendCanvasGroup").gameObject.activeSelf);
        Assert.Empty(Rows(Popup));
    }

    [Fact]
    public void TheSearchFiltersTheFriendsOnceTheTypingSettles()
    {
        LoadAtTheMostWithTheFeature();
        SpinShield();
        SendShieldToFriendView popup = Popup;

        // The filter waits for the text to stop changing. At 0.4 s after "BL" both rows still
        // show, and at 0.6 s only the one matching row remains, so the wait lies between the two.
        // The upper-case query still matches.
        popup.OnSearchFriendsTextChange("b");
        GameScene.Step(0.2f);
        popup.OnSearchFriendsTextChange("BL");
        GameScene.Step(0.4f);
        Assert.Equal(2, Rows(popup).Count);
        GameScene.Step(0.2f);
        Assert.Equal(new[] { "Blackbeard" }, Rows(popup).Select(row => row.GetField<TextMeshProUGUI>("_nameText").text));

        popup.OnSearchFriendsTextChange("");
        GameScene.Step(0.6f);
        Assert.Equal(new[] { "Anne Bonny", "Blackbeard" }, Rows(popup).Select(row => row.GetField<TextMeshProUGUI>("_nameText").text));
    }

    [Fact]
    public void ACashKingChangeSwapsTheBarAfterBothTweensAndAnUnchangedStateDoesNot()
    {
        Load();
        CashKingBar bar = GameScene.Get<CashKingBar>();
        Assert.Equal(new[] { "Calico Jack", "5,000,000" }, new[] { bar.Name.committedText, bar.Cash.committedText });

        // The raise is made on the server only; the gift claim that follows is what brings it into
        // the scene here.
        GameServer.Current.Others[0].Cash = 7000000;
        JellyServiceLocator.GetSignal<ClaimGiftSignal>().Dispatch("gift-2");
        // At 0.2 s after the claim the name still shows the old king. At 0.6 s later the name,
        // cash and avatar all show the new one, because the swap waits for both tweens.
        GameScene.Step(0.2f);
        Assert.Equal("Calico Jack", bar.Name.committedText);
        GameScene.Step(0.6f);

        Assert.Equal(new[] { "Blackbeard", "7,000,000", "Blackbeard" }, new[] { bar.Name.committedText, bar.Cash.committedText, bar.Avatar.Name.text });
        Assert.True(bar.CashKingChangeParticles.isPlaying);
        // A second claim that leaves the king unchanged plays no second change sound.
        JellyServiceLocator.GetSignal<ClaimGiftSignal>().Dispatch("gift-1");
        GameScene.Step(0.8f);
        Assert.Equal(1, Sounds.Count(sound => sound == "CashKingBarChange"));
    }

    [Fact]
    public void TheCashShowsTheLoginsCashThenACashSlotsGainAndTheRichestPlayerTakesTheBar()
    {
        // Every other player holds 100,000, below the 110,000 the player will reach, so the player
        // becomes the richest.
        GameServer.Current.Others.ForEach(player => player.Cash = 100000);
        Load();
        Text cash = GameScene.Get<GUIManager>().GetField<Text>("_cashText");
        Assert.Equal("10,000", cash.text);

        // Slot 3 pays cash: the login's 10,000 plus 100,000 gives the 110,000 asserted below. The
        // extra 0.8 s lets the bar's swap finish.
        Spin(3);
        GameScene.Step(0.8f);

        CashKingBar bar = GameScene.Get<CashKingBar>();
        Assert.Equal(new[] { "110,000", "Jack", "110,000" }, new[] { cash.text, bar.Name.committedText, bar.Cash.committedText });
        Assert.True(GameScene.Get<GUIManager>().GetField<ParticleSystem>("_cashGainEffect").isPlaying);
    }

    [Fact]
    public void TheStealParticlesMoveTheCashKingAvatarAndPlayAfterTheDelay()
    {
        Load();
        CashKingBar bar = GameScene.Get<CashKingBar>();

        // Started directly with a 0.5 s delay. At 0.2 s the avatar is already at its target but
        // the particles wait; at 0.6 s, past the delay, they play along with the steal sound.
        bar.StartCoroutine(bar.ShowParticles(0.5f));
        GameScene.Step(0.2f);
        Assert.Equal(bar.AvatarTargetPosition, bar.Avatar.transform.localPosition);
        Assert.False(bar.StealParticles.isPlaying);
        GameScene.Step(0.4f);

        Assert.True(bar.StealParticles.isPlaying);
        Assert.Contains("StealBadgeEffect", Sounds);
    }

    /// <summary>
    /// Boot requests the scene and Load runs it through login. Server state must be set before this
    /// call to be part of the login.
    /// </summary>
    private static void Load()
    {
        GameScene.Boot();
        GameScene.Load();
    }

    /// <summary>
    /// Three shields with both flags on is the one state in which a won shield opens the friend
    /// popup instead of falling.
    /// </summary>
    private static void LoadAtTheMostWithTheFeature()
    {
        GameServer.Current.Player.Shields = 3;
        GameServer.Current.Variables.fourth_shield_enabled = true;
        GameServer.Current.Variables.gifting_enabled = true;
        Load();
    }

    private static void SpinShield()
    {
        Spin(4);
    }

    // A press and release of the pirate button on a wheel that lands on the slot, until the spin
    // has finished.
    private static void Spin(int slot)
    {
        GameServer.Current.CheatSlot = slot;
        GameScene.TouchButton();
        Input.SetMouseButtonUp(0);
        // Requests build up over a test, so on a later Spin call only the button's spinning flag
        // ends the wait.
        GameScene.StepUntil(() => GameServer.Current.Requests.Any(request => request.Name == "SpinWheel") && !GameScene.Get<Button>().IsSpinning);
    }

    private static List<ShieldGiftFriendView> Rows(SendShieldToFriendView popup)
    {
        Transform content = popup.FriendsList.GetField<Transform>("_content");
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponentInChildren<ShieldGiftFriendView>()).ToList();
    }
}
