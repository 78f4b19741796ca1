/*
 * Covers the pirate button and wheel: a tap's spin and charge, which touches and keys can spin, a
 * refund on connection failure, and running out of spins. It also covers holding the button to
 * start auto-spin, how auto-spin stops, and presses that fail. The constructor resets, boots and
 * sets the server's slot to 0, and a test may change server values before calling Load. Load then
 * loads the scene, caches the button and hides the backgrounds and tutorial panel. After that, Tap
 * and GameScene.Step drive input and time.
 */
using System.Linq;
using GameServerStandIn;
using PirateKings.Game.AutoSpin;
using PirateKings.Game.Wheel.AutoSpin;
using PirateKings.GUI.Darkbackground;
using PirateKings.Input;
using TMPro;
using UnityEngine;
using Xunit;

public class SpinTests
{
    /// <summary>
    /// Set by Load, so Clips and the auto-spin effect are read only after it.
    /// </summary>
    private Button _button;

    public SpinTests()
    {
        GameScene.Reset();
        GameScene.Boot();
        GameServer.Current.CheatSlot = 0;
    }

    private string Bar => GameScene.Get<SpinBar>().GetField<TextMeshProUGUI>("_spinsText").text;
    private string[] Clips => _button.GetComponent<Animation>().PlayedClips.ToArray();
    /// <summary>
    /// Counts every SpinWheel request recorded so far in the test, including presses that found no
    /// spins left.
    /// </summary>
    private int SpinRequests => GameServer.Current.Requests.Count(request => request.Name == "SpinWheel");
    private bool Running => JellyServiceLocator.AutoSpinController.IsAutoSpinRunning;
    private GameObject Background => GameScene.Get<UguiDarkBackgrounds>().GetField<GameObject>("_autoSpinBackground");
    private GameObject TutorialPopup => GameScene.Get<AutoSpinTutorialPopup>().GetField<GameObject>("_panel");

    // The scene holds the backgrounds and the auto-spin tutorial hidden.
    private void Load()
    {
        GameScene.Load();
        _button = GameScene.Get<Button>();
        // Starting them inactive lets a test see them turned on only by what it does.
        Background.SetActive(false);
        TutorialPopup.SetActive(false);
        GameScene.Get<DarkBackgrounds>().GetField<GameObject>("_background").SetActive(false);
    }

    // A touch on the pirate button, released on the next frame.
    private void Tap()
    {
        GameScene.TouchButton();
        Input.SetMouseButtonUp(0);
        GameScene.Step(GameScene.Frame);
    }

    private void AllowAutoSpin(bool tutorialPopup, int minIslandLevel = 1)
    {
        GameServer.Current.Variables.auto_spin_min_island_level = minIslandLevel;
        GameServer.Current.Variables.auto_spin_show_tutorial_popup = tutorialPopup;
    }

    [Fact]
    public void APressSpinsTheWheelOntoTheServersSlotAndTheBarShowsTheServersBalance()
    {
        // Worked: the bar shows 50 before the tap. The spin start charges one locally, giving 49.
        // Slot 2 is a 10-spin segment, so after it the bar shows the server's 59.
        GameServer.Current.CheatSlot = 2;
        Load();
        WheelSegmentEconomy finished = null;
        string charged = null;
        GameScene.Get<Wheel>().OnSpinStarterd += autoSpin => charged = Bar;
        GameScene.Get<Wheel>().OnFinishSpin += economy => finished = economy;
        string before = Bar;

        Tap();
        GameScene.StepUntil(() => finished != null);

        Assert.Equal(("50", "49", "59"), (before, charged, Bar));
        Assert.Equal((WheelEconomyType.Spins, 10), (finished.EconomyType, finished.Amount));
        // The wheel rests at 90 degrees on slot 2, checked to one decimal place.
        Assert.Equal(90f, GameScene.Get<Wheel>().transform.localEulerAngles.z, 1);
        Assert.Equal(new object[] { SpinType.Normal, -1 }, GameServer.Current.Requests.Single(request => request.Name == "SpinWheel").Args);
        Assert.Equal(InputMode.All, JellyServiceLocator.InputManager.CurrentInputMode);
        Assert.Equal(new[] { "ButtonClick", "ButtonRelease" }, Clips);
        Assert.Contains("Spins", GameScene.Get<SpinsAnimation>().GetComponent<Animation>().PlayedClips);
    }

    // A touch away from the button, or on it while input is locked to nothing (as in an attack),
    // reaches nothing; on it once unlocked, it spins.
    [Fact]
    public void OnlyATouchOnTheButtonWhileWorldInputIsAllowedSpins()
    {
        Load();
        // A touch at (100, 900) lands away from the button and sends nothing.
        Input.SetMouseButtonDown(0, new Vector3(100f, 900f, 0f));
        Input.SetMouseButtonUp(0);
        GameScene.Step(0.5f);
        InputLockObject attackLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.None, "Attack", "Begin Attack Sequence"));
        Tap();
        GameScene.Step(0.5f);
        Assert.Equal(0, SpinRequests);

        JellyServiceLocator.InputManager.UnlockInput(attackLock);
        Tap();
        GameScene.Step(0.5f);

        Assert.Equal(1, SpinRequests);
    }

    [Theory]
    [InlineData(RuntimePlatform.WebGLPlayer, false, 1)]
    [InlineData(RuntimePlatform.Android, false, 0)]
    [InlineData(RuntimePlatform.WindowsPlayer, true, 0)]
    public void TheSpaceKeyPressesTheButtonOnWebAndDesktopWithoutADarkBackground(RuntimePlatform platform, bool darkBackground, int spins)
    {
        Load();
        // Rows: on web without a dark background the space key spins once. On Android it never
        // does, and on desktop an open dark background blocks it.
        Application.platform = platform;
        GameScene.Get<DarkBackgrounds>().GetField<GameObject>("_background").SetActive(darkBackground);
        GameScene.Step(1f);

        Input.SetKeyDown(KeyCode.Space);
        GameScene.Step(GameScene.Frame);
        Input.SetKeyUp(KeyCode.Space);
        GameScene.Step(0.5f);

        Assert.Equal(spins, SpinRequests);
    }

    [Fact]
    public void AConnectionFailureRefundsTheLocalCharge()
    {
        // Worked: 10 spins and a cost of 3 for the first special wheel show 7 at the start. The
        // failed request puts all 3 back, so the bar and GameManager return to 10 and the button
        // stops spinning.
        GameServer.Current.Spins = 10;
        GameServer.Current.WheelsData.SpecialWheels[0].SpinCost = 3;
        Load();
        GameServer.Current.ConnectionFailure = true;
        string charged = null;
        GameScene.Get<Wheel>().OnSpinStarterd += autoSpin => charged = Bar;

        Tap();
        GameScene.Step(0.5f);

        Assert.Equal(("7", "10"), (charged, Bar));
        Assert.Equal(10, GameManager.Instance.Spins);
        Assert.False(_button.IsSpinning);
    }

    [Fact]
    public void AWheelTheServersAnswerStartsShowsTheServersBalanceChargedOnce()
    {
        // The scene logs in with 0 spins and the server then holds 5. The tap still starts a spin,
        // and the bar shows 5 minus one, 4, both at the start and after the spin, so the cost is
        // taken only once.
        GameServer.Current.Spins = 0;
        Load();
        GameServer.Current.Spins = 5;

        Tap();
        GameScene.Step(0.3f);
        string started = Bar;
        GameScene.Step(3f);

        Assert.Equal(("4", "4"), (started, Bar));
        Assert.Equal(4, GameManager.Instance.Spins);
    }

    [Theory]
    [InlineData(false, false, true, false)]
    [InlineData(true, true, false, true)]
    [InlineData(true, false, false, false)]
    public void OutOfSpinsOpensThePopupOrTheFunnelOnceTheTutorialEnded(bool funnel, bool nameEntered, bool popup, bool signal)
    {
        // Rows: with the funnel off, the message popup opens and the bar plays NoMoreSpins. With
        // it on, the funnel signal fires only after a name was entered; without a name, neither
        // happens.
        GameServer.Current.Spins = 1;
        GameServer.Current.Variables.is_out_of_spins_funnel_enabled = funnel;
        // Claimed before, so no reward popup holds the touches once the tutorial ends.
        GameServer.Current.WheelTutorial = null;
        Load();
        bool dispatched = false;
        JellyServiceLocator.GetSignal<OutOfSpinsTriggerFunnelSignal>().AddListener(() => dispatched = true);
        if (nameEntered)
        {
            // What the name popup calls once the player has entered a name.
            TutorialManager.Instance.OnEnterName(true, false, false);
        }

        // The last spin presses the red button; the next press finds none left.
        Tap();
        GameScene.Step(3f);
        Tap();
        GameScene.Step(0.5f);

        // Both presses reach the server, the second one with no spins left.
        Assert.Equal(2, SpinRequests);
        Assert.Equal("0", Bar);
        Assert.Equal(popup, GUIManager.Instance.MessagePopup.IsOpen);
        Assert.Equal(popup, GameScene.Get<SpinBar>().GetComponent<Animation>().PlayedClips.Contains("NoMoreSpins"));
        Assert.Equal(signal, dispatched);
    }

    [Theory]
    [InlineData(1, false, true)]
    [InlineData(2, false, false)]
    [InlineData(1, true, true)]
    public void HoldingPastTheFullIgnitionTimeStartsAutoSpinFromTheMinIslandLevelAfterItsTutorial(int minLevel, bool tutorialPopup, bool starts)
    {
        AllowAutoSpin(tutorialPopup, minLevel);
        Load();
        // Worked: after 1 s of holding, the button's bloom is about 0.5, half ignited. At 1.6 s
        // auto-spin runs when the minimum island level allows it and no tutorial popup is due;
        // with a minimum of 2 it never starts.
        PirateButtonAutoSpinEffect effect = _button.GetField<PirateButtonAutoSpinEffect>("_buttonAutoSpinEffect");

        GameScene.TouchButton();
        GameScene.Step(1f);
        float halfIgnited = effect.GetField<PirateButtonHSV>("_buttonHsv").GetShaderSetting().bloom;
        GameScene.Step(0.6f);
        Assert.Equal(!tutorialPopup && starts, Running);
        // The wait ends at the second spin request, or as soon as the tutorial panel shows.
        GameScene.StepUntil(() => SpinRequests == 2 || TutorialPopup.activeSelf);
        if (tutorialPopup)
        {
            Assert.False(Running);
            // Closing the tutorial is what lets auto-spin begin and reach its second spin.
            GameScene.Get<AutoSpinTutorialPopup>().OnCloseClicked();
        }

        Assert.Equal(0.5f, halfIgnited, 1);
        Assert.Equal(starts, Running);
        Assert.Equal(starts, Background.activeSelf);
        Assert.Equal(2, SpinRequests);
    }

    [Theory]
    [InlineData("background", 1, false)]
    [InlineData("back key", 1, false)]
    [InlineData("no spins left", 4, true)]
    public void AutoSpinStopsOnTheBackgroundTheBackKeyOrNoSpinsLeft(string stop, int spins, bool popup)
    {
        // Worked with 3 spins: a background click or the back key stops auto-spin after the first
        // spin. With neither, auto-spin spends all 3 and a fourth press finds none, so 4 requests
        // go out and the message popup opens.
        GameServer.Current.Spins = 3;
        AllowAutoSpin(false);
        Load();
        PirateButtonHSV hsv = _button.GetField<PirateButtonAutoSpinEffect>("_buttonAutoSpinEffect").GetField<PirateButtonHSV>("_buttonHsv");

        GameScene.TouchButton();
        GameScene.Step(1.6f);
        Assert.True(Running && Background.activeSelf);
        // Releasing the button after auto-spin has started keeps the bloom at full; stopping
        // auto-spin sets it back to 0.
        Input.SetMouseButtonUp(0);
        GameScene.Step(GameScene.Frame);
        Assert.Equal(1f, hsv.GetShaderSetting().bloom);
        if (stop == "background")
        {
            GameScene.Get<UguiDarkBackgrounds>().OnBackgroundClicked();
        }
        else if (stop == "back key")
        {
            Input.SetKeyDown(KeyCode.Escape);
        }

        GameScene.Step(10f);

        Assert.False(Running || Background.activeSelf);
        Assert.Equal(spins, SpinRequests);
        Assert.Equal(popup, GUIManager.Instance.MessagePopup.IsOpen);
        Assert.Equal(0f, hsv.GetShaderSetting().bloom);
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 1)]
    public void APressWhileTransitioningOrSpinningFailsAndDoesNotSpin(bool transitioning, int spins)
    {
        Load();
        TransitionManager transitions = GameScene.Get<TransitionManager>();
        if (transitioning)
        {
            // A transition to Attack in progress makes the next press fail with ButtonClickFail
            // and send no request.
            transitions.StartCoroutine(transitions.TransitionTo(TransitionManager.TransitionState.Attack, TransitionManager.TransitionTrigger.None, null));
        }
        else
        {
            Tap();
            // At 0.3 s after the first tap the wheel is still turning, so the second press fails
            // and only one request is recorded.
            GameScene.Step(0.3f);
        }

        Tap();
        GameScene.Step(0.2f);

        Assert.Equal(spins, SpinRequests);
        Assert.Contains("ButtonClickFail", Clips);
    }
}
