/*
 * Tests for the ring that picks the special-wheel spin mode, covering drags, taps, the locked
 * state before the tutorial, when and how the tutorial runs, the used-spins label and a wheel
 * segment's icon swap. The constructor only resets; each test sets the server's wheel data first
 * and then calls Load, because Boot and Load read that login data. Input is simulated by calling
 * the ring's pointer handlers directly, touching the button, and stepping time so animations and
 * server replies finish before the asserts.
 */
using System.Collections.Generic;
using GameServerStandIn;
using PirateKings.Assets.Scripts.Framework.Controllers.SpecialWheel;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Framework.Behaviours;
using PirateKings.Framework.Views;
using PirateKings.Game.Wheel;
using PirateKings.Input;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RingTests
{
    public RingTests()
    {
        GameScene.Reset();
    }

    private static ButtonRingController Ring => GameScene.Get<ButtonRingController>();
    private static InputMode InputMode => JellyServiceLocator.InputManager.CurrentInputMode;
    private static bool SideMenuShown => GameScene.Get<MainMenuInterface>().GetField<GameObject[]>("_sideMenuTabs")[0].activeSelf;
    /// <summary>
    /// The field name is read exactly as the ring declares it; this animator plays the
    /// feature-locked effect.
    /// </summary>
    private static Animator LockedEffect => Ring.GetField<Animator>("_featureLockedEffectnimator");

    private static void Load(bool tutorialDone = true)
    {
        // The tutorial flag must be set on the server before Boot, since the login data decides
        // whether the ring starts locked.
        GameServer.Current.WheelsData.DidSpecialWheelsTutorial = tutorialDone;
        GameServer.Current.CheatSlot = 0;
        GameScene.Boot();
        GameScene.Load();
    }

    // The engine's event system: a drag of the given width, then its end.
    private static void Swipe(float deltaX)
    {
        Ring.OnDrag(new PointerEventData { delta = new Vector2(deltaX, 0) });
        Ring.OnEndDrag(new PointerEventData());
        // Half a second lets the ring finish snapping onto an icon before the caller presses or
        // asserts.
        GameScene.Step(0.5f);
    }

    private static void PressButton()
    {
        GameScene.TouchButton();
        Input.SetMouseButtonUp(0);
        // Five seconds covers the press, the spin request and its outcome, so the asserts see the
        // final spins and server requests.
        GameScene.Step(5f);
    }

    [Fact]
    public void ADragAndReleaseOnTheRingSetsTheNextSpinsModeAndCost()
    {
        Load();
        List<WheelEconomyType> modes = new List<WheelEconomyType>();
        JellyServiceLocator.GameplayEventBus.PirateKingsButtonSpinModeChanged += modes.Add;

        // A quarter-screen swipe turns the ring 50 degrees; it snaps on to the icon at 90: Steal.
        Swipe(-Screen.width / 4f);
        PressButton();

        // The mode changed event fires once, and only for the mode the ring snapped to.
        Assert.Equal(new[] { WheelEconomyType.Steal }, modes);
        Assert.Equal("3", Ring.GetField<TextMeshPro>("_spinsText").text);
        Assert.Contains(GameScene.Get<AudioManager>().GetComponent<AudioSource>().PlayedClips, clip => clip.name == "SpecialWheelIconsChange");
        Assert.Contains(GameServer.Current.Requests, request => request.Name == "SpinWheel" && (SpinType)request.Args[0] == SpinType.Steal);
        // The steal spin costs 3, so the server's 50 spins drop to 47.
        Assert.Equal(47, GameServer.Current.Spins);
    }

    /// <summary>
    /// A tap at x 560 is near the centre and leaves the ring at 0 with cost 1; at 900 it turns
    /// right to 45 with cost 3; at 100 it turns left and Euler angles read 315 rather than -45,
    /// with cost 2.
    /// </summary>
    [Theory]
    [InlineData(560f, 0f, "1")]
    [InlineData(900f, 45f, "3")]
    [InlineData(100f, 315f, "2")]
    public void ATapTurnsTheRingOneIconTowardsItsSideButNotNearTheCentre(float x, float angle, string cost)
    {
        Load();

        Ring.OnPointerClick(new PointerEventData { position = new Vector2(x, 300) });
        GameScene.Step(0.5f);

        // The angle is compared to two decimal places because the ring's rotation is a float.
        Assert.Equal(angle, Ring.transform.eulerAngles.z, 2);
        Assert.Equal(cost, Ring.GetField<TextMeshPro>("_spinsText").text);
    }

    [Fact]
    public void WhileLockedATapOrADragEndOnlyPlaysTheLockedEffectUntilItsStateEnds()
    {
        // With the tutorial not done, the ring starts locked.
        Load(false);
        Ring.OnPointerClick(new PointerEventData { position = new Vector2(900, 300) });
        Swipe(-Screen.width / 4f);

        // Both inputs only trigger the locked effect, once each, and the spin type stays Normal.
        Assert.Equal(new[] { "play_feature_locked_effect", "play_feature_locked_effect" }, LockedEffect.Triggers);
        Assert.True(LockedEffect.enabled);
        Assert.Equal(SpinType.Normal, Ring.CurrentSpinType);

        // Entering and leaving the state that holds the locked-end behaviour turns the effect
        // animator off again.
        LockedEffect.SetState("SpecialOfferLockedAnimationEnd");
        LockedEffect.SetState("Idle");
        Assert.False(LockedEffect.enabled);
    }

    [Fact]
    public void TheTutorialRunsFromLoginThroughSwipeAndPressToItsEndReport()
    {
        // An opening island level of 1 makes the tutorial start at login, as the login-data theory
        // below also shows.
        GameServer.Current.WheelsData.SpecialWheelsIslandlevel = 1;
        Load(false);
        Assert.False(SideMenuShown);
        Assert.False(GameScene.Get<TopRightMenu>().GetField<GameObject>("_buyButton").activeSelf);
        Assert.Equal(InputMode.None, InputMode);

        // The bonus (the tutorial spin's cost) comes after the spins effect, then the swipe hint.
        GameScene.Step(3f);
        // After three seconds the tutorial bonus has added 2 spins, 50 to 52, and input is limited
        // to UI.
        Assert.Equal(52, GameManager.Instance.Spins);
        Assert.Equal(InputMode.UGuiOnly, InputMode);
        PressButton();
        // A press during the swipe hint sends no spin request, since world input is still blocked.
        Assert.DoesNotContain(GameServer.Current.Requests, request => request.Name == "SpinWheel");
        Animation hand = GameScene.Get<TutorialAssets>().GetField<Animation>("_hand");
        Assert.Contains("SwipeToSwitchSpecialWheelMode", hand.PlayedClips);

        Swipe(-Screen.width / 4f);
        GameScene.Step(1.5f);
        Assert.Equal(InputMode.GameWorldOnly, InputMode);
        Assert.Contains("PressButtonAnimation", hand.PlayedClips);

        PressButton();
        Assert.Contains(GameServer.Current.Requests, request => request.Name == "ReportSpecialWheelTutorialEnd");
        Assert.Contains(GameServer.Current.Requests, request => request.Name == "SpinWheel" && (SpinType)request.Args[0] == SpinType.Tutorial);
        Assert.True(SideMenuShown);
        Assert.True(GameScene.Get<GUIManager>().GetField<GameObject>("_navigationButtons").activeSelf);
        Assert.Equal(InputMode.All, InputMode);
        // The bonus paid for the tutorial spin, on the server as on the bar.
        Assert.Equal(50, GameServer.Current.Spins);
        Assert.Equal(50, GameManager.Instance.Spins);
        Assert.Equal(SpinType.Shield, Ring.CurrentSpinType);
    }

    // Login data: the tutorial done, the island level it opens on, a stored steal; the tutorial
    // then plays at login, after the island switch, after the transition out, or never.
    [Theory]
    [InlineData(true, 1, false, "never")]
    [InlineData(false, 1, false, "login")]
    [InlineData(false, 2, false, "island")]
    [InlineData(false, 1, true, "transition")]
    public void TheLoginDataDecideWhenTheTutorialPlays(bool done, int openingLevel, bool storedSteal, string when)
    {
        GameServer.Current.WheelsData.SpecialWheelsIslandlevel = openingLevel;
        GameServer.Current.StoredAttack = storedSteal ? new SpinWheelResponse { SlotId = 6 } : null;
        Load(done);
        // Any input mode other than All means the tutorial has taken over input; each checkpoint
        // records only the first stage at which that happens.
        string started = InputMode != InputMode.All ? "login" : null;

        // Reporting the switch to level 2 and stepping a single frame lets a tutorial waiting for
        // the island switch begin.
        JellyServiceLocator.GameplayEventBus.ReportWheelSwitchAnimationCompletelyEnd(2);
        GameScene.Step(GameScene.Frame);
        started = started ?? (InputMode != InputMode.All ? "island" : null);

        // A transition out is the last chance to start it; if input is still All after it, the
        // tutorial never ran.
        TransitionManager.Instance.StartCoroutine(TransitionManager.Instance.TransitionTo(TransitionManager.TransitionState.Out, TransitionManager.TransitionTrigger.None, null));
        GameScene.Step(1.5f);
        started = started ?? (InputMode != InputMode.All ? "transition" : "never");

        Assert.Equal(when, started);
        // Only a player who did the tutorial gets a ring that turns at once.
        Ring.OnPointerClick(new PointerEventData { position = new Vector2(900, 300) });
        GameScene.Step(0.5f);
        // A cost of 3 after the right-hand tap shows the ring turned, which only an unlocked ring
        // does.
        Assert.Equal(done, Ring.GetField<TextMeshPro>("_spinsText").text == "3");
    }

    [Fact]
    public void ASpecialSpinShowsItsCostUsedAndANormalOneShowsNothing()
    {
        Load();
        ShowUsedSpinsAmountAnimation display = GameScene.Get<UsedSpinsAmountController>().GetField<ShowUsedSpinsAmountAnimation>("_regularAnimation");
        TextMeshProUGUI label = display.GetField<TextMeshProUGUI>("_spinsAmountText");

        PressButton();
        // A normal spin fires no trigger on the used-spins animator, so nothing is shown.
        Assert.Empty(display.GetComponent<Animator>().Triggers);

        Swipe(-Screen.width / 4f);
        PressButton();
        // After the swipe the special spin costs 3, shown as "-3" on both the regular and the
        // powerup label.
        Assert.Equal("-3", label.text);
        Assert.Equal("-3", display.GetField<TextMeshProUGUI>("_powerupAmountText").text);
        Assert.Equal(new[] { "play_used_spins_amount" }, display.GetComponent<Animator>().Triggers);
    }

    [Fact]
    public void TheUsedSpinsLabelTakesThePowerupLookWhileItsPowerupIsActive()
    {
        Load();
        ShowUsedSpinsAmountAnimation display = GameScene.Get<UsedSpinsAmountController>().GetField<ShowUsedSpinsAmountAnimation>("_regularAnimation");
        GameObject powerupLabel = display.GetField<TextMeshProUGUI>("_powerupAmountText").gameObject;
        Assert.False(powerupLabel.activeSelf);

        ((TimedPowerup)JellyServiceLocator.PowerupManager.GetPowerUp(PowerupType.DoubleHit)).Activate(2f);
        Assert.True(powerupLabel.activeSelf);
        Assert.False(display.GetField<TextMeshProUGUI>("_spinsAmountText").gameObject.activeSelf);

        // 2.5 seconds outlasts the powerup, so the label returns to its regular look.
        GameScene.Step(2.5f);
        Assert.False(powerupLabel.activeSelf);
    }

    [Fact]
    public void TheWheelShowsItsEconomyAndASegmentSwapsItsIconWhenTheExchangeStateEnds()
    {
        Load();
        WheelSegmentView segment = GameScene.Get<Wheel>().GetField<WheelSegmentView[]>("_segments")[1];
        Image icon = segment.GetField<Image>("_activeIconImage");
        TextMeshProUGUI label = segment.GetField<TextMeshProUGUI>("_labelText");
        Assert.Equal("attack", icon.sprite.name);
        Assert.Equal("ATTACK", label.text);
        // The first segment shows its cash amount formatted with N0 in the current culture, which
        // is why the expected value is formatted the same way.
        Assert.Equal(50000.ToString("N0"), GameScene.Get<Wheel>().GetField<WheelSegmentView[]>("_segments")[0].GetField<TextMeshProUGUI>("_labelText").text);
        bool ended = false;
        segment.ExchangeAnimationEnded += () => ended = true;

        segment.PlayExchangeAnimation(new Sprite { name = "steal" }, "STEAL");
        // Playing the exchange does not swap the icon; the swap and the ExchangeAnimationEnded
        // event wait for the animator to leave the exchange-end state.
        Assert.Equal("attack", icon.sprite.name);
        Animator animator = segment.GetComponent<Animator>();
        animator.SetState("WheelSegmentIconExchangeEnd");
        animator.SetState("Idle");

        Assert.Equal("steal", icon.sprite.name);
        Assert.Equal("STEAL", label.text);
        Assert.True(ended);
    }
}
