/*
 * Checks the tutorial end reward popup and the first-login pirate name popup against the server
 * state behind GameServer.Current, the save data and the tutorial state machine. Each test resets
 * the scene in the constructor and boots it itself, since some tests must change the server player
 * or the save data before Boot reads them. The tests drive the popups through their button
 * handlers, step game time, and then read the server's request list, save values, trace entries
 * and private view fields. A destroyed popup is found by comparing with null, which Unity's
 * equality makes true after destruction.
 */
using System.Linq;
using AnalyticsStandIn;
using CrashReportingStandIn;
using GameServerStandIn;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Views;
using PirateKings.GUI.Popups.FirstAvatarPopup;
using PirateKings.GUI.UI.Elements.Enter_Pirate_Name;
using PirateKings.Input;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialEndAndNameTests
{
    public TutorialEndAndNameTests()
    {
        // Boot is left to each test so that state set before it is seen by the login.
        GameScene.Reset();
    }

    /// <summary>
    /// Compares equal to null once the popup has been destroyed.
    /// </summary>
    private static AvatarEnterNamePopup NamePopup
    {
        get { return GameScene.Get<AvatarEnterNamePopup>(); }
    }

    private static string SpinBarText
    {
        get { return GameScene.Get<SpinBar>().GetField<TextMeshProUGUI>("_spinsText").text; }
    }

    [Fact]
    public void TheTutorialEndPopupShowsItsSpinsAndAClaimAddsThemToTheBarAfterTheAnimation()
    {
        GameScene.Boot();
        GameScene.Load();
        TutorialEndPopupView view = ShowTutorialEnd();
        Assert.Equal("25", view.GetField<TextMeshProUGUI>("_spinsAmountLabel").text);
        Assert.Equal(InputMode.UGuiOnly, JellyServiceLocator.InputManager.CurrentInputMode);
        // The reward field holds the shown spins as JSON.
        Assert.Equal("{\"spins\":25}", AnalyticsEndpoint.Analytics.Events.Single(e => e.Name == "popup_opened").Fields["reward"]);
        bool giftClaimed = false;
        JellyServiceLocator.GameplayEventBus.TutorialGiftClaimed += () => giftClaimed = true;

        view.OnClosePopupButtonClick();
        // Steps until the spin bar animation starts, after the claim has been answered.
        GameScene.StepUntil(() => WheelAnimationManager.Instance.IsPlaying(WheelAnimationType.Spins));

        // The popup has been destroyed and the input mode given back.
        Assert.True(view == null);
        Assert.Equal(InputMode.All, JellyServiceLocator.InputManager.CurrentInputMode);
        // The bar still shows 50 while the animation plays and changes to 75, 50 plus the 25
        // reward, only when TutorialGiftClaimed fires.
        Assert.Equal("50", SpinBarText);
        GameScene.StepUntil(() => giftClaimed);
        Assert.Equal("75", SpinBarText);
        Assert.Equal(75, GameServer.Current.Spins);
        // A successful claim clears the tutorial reward from the login response.
        Assert.Null(LoginResponseContainer.LoginResponse.WheelTutorial);
        Assert.Contains(AnalyticsEndpoint.Analytics.Events, e => e.Name == "popup_closed");
        Assert.DoesNotContain(GameScene.Log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void ARefusedClaimFailsAndKeepsTheRewardUnclaimed()
    {
        GameScene.Boot();
        GameScene.Load();
        TutorialEndPopupView view = ShowTutorialEnd();
        // The failure is switched on after the popup is shown, so only the claim request fails.
        GameServer.Current.ConnectionFailure = true;
        bool giftClaimed = false;
        JellyServiceLocator.GameplayEventBus.TutorialGiftClaimed += () => giftClaimed = true;

        view.OnClosePopupButtonClick();
        GameScene.Step(1f);

        // A refused claim reports two failures in this order: the request, then the animation that
        // depended on it.
        Assert.Equal(new[] { "Tutorial end request failed", "Tutorial end animation failed" }, CrashReporting.Failures.Select(failure => failure.Message));
        Assert.Contains("Error: Failed to claim tutorial end prize on server", GameScene.Log);
        // Neither the server spins nor the bar change, and no spins clip is played.
        Assert.Equal((50, "50"), (GameServer.Current.Spins, SpinBarText));
        Assert.Empty(GameScene.Get<SpinsAnimation>().GetComponent<Animation>().PlayedClips);
        Assert.False(giftClaimed);
        Assert.False(view == null);
        // The reward of 25 stays in the login response and the popup stays open.
        Assert.Equal(25, LoginResponseContainer.LoginResponse.WheelTutorial.WheelTutorialEndSpins);
        Assert.DoesNotContain(GameScene.Log, line => line.StartsWith("Exception"));
    }

    // A player whose name is not done for the login key gets the popup and the tutorial from the
    // name; a returning one neither.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheLoginShowsTheNamePopupUntilTheNameIsDone(bool nameDone)
    {
        // The flag is stored per login key and must be set before Boot, when the login reads it.
        SaveManager.SetIsEnterNameTutorialDone(GameServer.Current.LoginKey, nameDone);
        GameScene.Boot();
        GameScene.Load();

        Assert.Equal(!nameDone, NamePopup.gameObject.activeSelf);
        // A new player's popup shows the name rules in the error box as a hint.
        Assert.Equal(!nameDone, NamePopup.GetField<Text>("_errorTxtBox").text == PirateKingStrings.ChangeName.NameRules);
        Assert.Equal(nameDone ? TutorialManager.TutorialState.Ended : TutorialManager.TutorialState.EnterName, TutorialManager.Instance.CurrentState);
    }

    [Fact]
    public void TheRedButtonSpinEndsTheTutorialAndOpensItsRewardPopupOnceTheWheelStops()
    {
        GameServer.Current.CheatSlot = 0;
        GameScene.Boot();
        GameScene.Load();
        // Skipping the name moves the tutorial on to the red button step.
        NamePopup.ButtonGuiSkip();
        GameScene.Step(0.2f);

        // Pressing and releasing the button starts the spin.
        GameScene.TouchButton();
        Input.SetMouseButtonUp(0);
        GameScene.Step(0.5f);
        Assert.Equal(TutorialManager.TutorialState.Ended, TutorialManager.Instance.CurrentState);
        // The tutorial has ended, but its reward popup waits until the wheel stops spinning.
        Assert.Null(GameScene.View.GetComponentInChildren<TutorialEndPopupView>());
        GameScene.StepUntil(() => !GameScene.Get<Button>().IsSpinning);

        Assert.Equal("25", GameScene.View.GetComponentInChildren<TutorialEndPopupView>().GetField<TextMeshProUGUI>("_spinsAmountLabel").text);
    }

    [Fact]
    public void AFacebookPlayersSaveSendsTheShownNameWithTheChosenAvatar()
    {
        // A player with an FBID already has a server name, and saving sends that shown name rather
        // than typed text.
        GameServer.Current.Player.FBID = 4242;
        GameServer.Current.Player.Name = "Jo";
        GameScene.Boot();
        GameScene.Load();
        // The right avatar button picks 2_common_pirate_avatar.
        NamePopup.GetField<FirstAvatarButtonController>("_firstAvatarButtonController").OnRightAvatarClicked();

        NamePopup.ButtonGuiSave();
        GameScene.Step(0.2f);

        // Requests from EnterName onward, each with its first argument: the name, then the chosen
        // avatar.
        Assert.Equal(new[] { "EnterName Jo", "SetPirateAvatar 2_common_pirate_avatar" }, GameServer.Current.Requests.SkipWhile(r => r.Name != "EnterName").Select(r => r.Name + " " + r.Args[0]));
        Assert.True(NamePopup == null);
    }

    [Fact]
    public void ASavedNameAndAvatarReachTheServerTheGameAndTheSaveAndClose()
    {
        GameScene.Boot();
        GameScene.Load();
        NamePopup.GetField<EnterPirateName>("_enterPirateName").OnNameChanged("Redbeard");
        NamePopup.GetField<FirstAvatarButtonController>("_firstAvatarButtonController").OnRightAvatarClicked();

        NamePopup.ButtonGuiSave();
        // The save button is disabled at once, before the server answers.
        Assert.False(NamePopup.GetField<UnityEngine.UI.Button>("_saveBtn").interactable);
        GameScene.Step(0.2f);

        // The name request is sent before the avatar request.
        Assert.Equal(new[] { "EnterName", "SetPirateAvatar" }, GameServer.Current.Requests.Select(r => r.Name).SkipWhile(n => n != "EnterName"));
        Assert.Equal("Redbeard", GameServer.Current.Player.Name);
        Assert.Equal("2_common_pirate_avatar", GameServer.Current.Player.Avatar);
        Assert.Equal("Redbeard", GameManager.Instance.PlayerMetadata.Name);
        Assert.Equal("Redbeard", SaveManager.RegularUserName);
        Assert.Equal("Redbeard", SaveManager.LastPlayerName);
        // The name tutorial is marked done for this login key and the tutorial moves on to the red
        // button.
        Assert.True(SaveManager.GetIsEnterNameTutorialDone(GameServer.Current.LoginKey));
        Assert.Equal(TutorialManager.TutorialState.PressRedButton, TutorialManager.Instance.CurrentState);
        Assert.Contains("[Main] Sending player info: name: Redbeard, avatar: 2_common_pirate_avatar, skipped: False", JellyServiceLocator.TraceLogManager.Entries);
        Assert.True(NamePopup == null);
    }

    [Theory]
    [InlineData("Blackbeard", PirateKingStrings.ChangeName.NameAlreadyExists)]
    [InlineData("Scumlord", PirateKingStrings.ChangeName.SwearFilter)]
    public void ARefusedNameShowsItsErrorAndResetsTheFieldThenTheRulesComeBack(string name, string error)
    {
        GameScene.Boot();
        GameScene.Load();
        // Black is set here so the test can see the error colour applied and then put back to
        // white.
        NamePopup.SetField("_errorMessageColor", Color.black);
        Text errorBox = NamePopup.GetField<Text>("_errorTxtBox");
        EnterPirateName field = NamePopup.GetField<EnterPirateName>("_enterPirateName");
        field.OnNameChanged(name);

        NamePopup.ButtonGuiSave();
        GameScene.Step(0.2f);

        Assert.Equal(error, errorBox.text);
        Assert.Equal(Color.black, errorBox.color);
        // A refused name clears the field and enables save again, and the server keeps the old
        // name.
        Assert.Equal("", field.Name);
        Assert.True(NamePopup.GetField<UnityEngine.UI.Button>("_saveBtn").interactable);
        Assert.Equal("Jack", GameServer.Current.Player.Name);
        // Three seconds later the rules text and its white colour return.
        GameScene.Step(3f);
        Assert.Equal(PirateKingStrings.ChangeName.NameRules, errorBox.text);
        Assert.Equal(Color.white, errorBox.color);
        Assert.False(NamePopup == null);
    }

    [Fact]
    public void ATooShortNameIsNotSent()
    {
        GameScene.Boot();
        GameScene.Load();
        // A two letter name is rejected before any request is made.
        NamePopup.GetField<EnterPirateName>("_enterPirateName").OnNameChanged("Al");

        NamePopup.ButtonGuiSave();
        GameScene.Step(0.2f);

        Assert.DoesNotContain(GameServer.Current.Requests, r => r.Name == "EnterName");
        Assert.False(NamePopup == null);
    }

    [Theory]
    [InlineData("Jack", "Jack")]
    [InlineData("", "Herpa Derp")]
    public void SkipSendsTheCurrentOrDefaultNameAndClosesAsSkipped(string currentName, string sentName)
    {
        // An empty current name makes skip send the default name instead.
        GameServer.Current.Player.Name = currentName;
        GameScene.Boot();
        GameScene.Load();

        NamePopup.ButtonGuiSkip();
        GameScene.Step(0.2f);

        Assert.Equal(new[] { "EnterName" }, GameServer.Current.Requests.Select(r => r.Name).SkipWhile(n => n != "EnterName"));
        Assert.Equal(sentName, GameServer.Current.Player.Name);
        Assert.Equal(sentName, SaveManager.LastPlayerName);
        // Skip always sends the first avatar and logs skipped: True.
        Assert.Contains("[Main] Sending player info: name: " + sentName + ", avatar: 1_common_pirate_avatar, skipped: True", JellyServiceLocator.TraceLogManager.Entries);
        Assert.Equal(TutorialManager.TutorialState.PressRedButton, TutorialManager.Instance.CurrentState);
        Assert.True(NamePopup == null);
    }

    /// <summary>
    /// Shows the popup through the popup manager with empty data and finds its view in the scene.
    /// </summary>
    private static TutorialEndPopupView ShowTutorialEnd()
    {
        GameScene.Get<PopupManager>().ShowPopup(PopupNamesType.TutorialEnd, new EmptyPopupData());
        return GameScene.View.GetComponentInChildren<TutorialEndPopupView>();
    }
}
