/*
 * Drives the wheel's spin button: presses and releases from touch, mouse and the space key,
 * holding to start auto-spin, and the server spin request. A press plays the click animation and a
 * release plays a release animation. While the button is held, Update adds up hold time, which
 * starts the colour effect and then auto-spin. OnAnimationButtonPress locks input, may start the
 * wheel animation early, and sends the spin request. SpinWheelCallback settles the result.
 * Wheel.OnFinishSpin feeds back into the next spin or a retry, with shared flags deciding the
 * branch.
 */
using System;
using System.Collections;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Game.AutoSpin;
using PirateKings.Game.FastSpin;
using PirateKings.Game.Wheel.AutoSpin;
using PirateKings.GUI.Darkbackground;
using PirateKings.Input;
using PirateKings.Managers.Helpers;
using UnityEngine;

/// <summary>
/// Awake reads both required components with GetComponent; the collider is switched on and off by
/// Enable.
/// </summary>
[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(BoxCollider))]
public class Button : MonoBehaviour, ITouchable {
    private const string BUTTON_CLICK_FAIL_ANIMATION_NAME = "ButtonClickFail";
    private const string BUTTON_AUTOSPIN_RELEASE_ANIMATION_NAME = "ButtonReleaseAutoSpin";
    private const string BUTTON_REGULAR_RELEASE_ANIMATION_NAME = "ButtonRelease";
    private const string BUTTON_RELEASE_FAIL_ANIMATION_NAME = "ButtonReleaseFail";
    private const string BUTTON_CLICK_ANIMATION_NAME = "ButtonClick";

    public ParticleSystem FirstPressFxPrefab;
    public Action<WheelSegmentEconomy> OnReceivedSpinResult;
    public Wheel Wheel;

    [SerializeField]
    private PirateButtonAutoSpinEffect _buttonAutoSpinEffect;

    /// <summary>
    /// _isInSpecialMode is set when the spin result lands on an Attack or Steal segment and is
    /// cleared by OnTransitionToWheelComplete. _pressFailed marks a rejected press or running out
    /// of spins. _isPressAnimFinish holds back release animations until the click animation ends.
    /// _alreadyShownWheel lets OnTouch through for a player with zero total spins.
    /// </summary>
    private bool _isInSpecialMode, _isPressAnimFinish, _pressFailed, _alreadyShownWheel, _isPressed, _enabled = true, _shouldOpenAutoSpinTutorialPopup, _isButtonEffectStarted;
    private float _lastSpaceClickTime;
    /// <summary>
    /// Seconds the button has been held while auto-spin is active but not yet running, counted in
    /// unscaled time; the IsPressed setter resets it to zero on release.
    /// </summary>
    private float _continuesPressedTime;
    private BoxCollider _collider;
    private Animation _btnAnimation;
    private InputLockObject _spinInputLock;

    public event Action OnAutoSpinActivate;
    public event Action OnAutoSpinDeactive;

    public SpinWheelResponse LastSpinResponse { get; private set; }
    public bool IsSpinning { get; private set; }

    public bool IsPressed
    {
        get
        {
            return _isPressed;
        }
        private set
        {
            // Clearing the flag also clears the hold timer, so every hold toward auto-spin starts
            // counting from zero.
            _isPressed = value;
            if (!_isPressed)
            {
                _continuesPressedTime = 0;
            }
        }
    }

    protected void Awake() {
        _btnAnimation = GetComponent<Animation>();
        _collider = GetComponent<BoxCollider>();

        // These wheel events drive the post-spin flow: OnFinishSpin chains or retries spins, and
        // OnWheelResultFxStarted handles special-mode results.
        Wheel.OnFinishSpin += OnFinishSpin;
        Wheel.OnResultFxStarted += OnWheelResultFxStarted;

        var android = JellyServiceLocator.AndroidInput;
        android.OnClosePopup += OnEscapeClicked;
    }

    private void OnWheelResultFxStarted(WheelSegmentEconomy economy) {
        // Attack/Steal results: if auto-spin is running or a tutorial popup is pending, only the
        // dark overlay is hidden and the button stays held; otherwise the button is let go without
        // a release animation.
        if (_isInSpecialMode) {
            if (JellyServiceLocator.AutoSpinController.IsAutoSpinRunning || _shouldOpenAutoSpinTutorialPopup) {
                HideDarkBackground();
            }
            else {
                IsPressed = false;
                StopButtonEffect();
            }
        }
    }

    public void OnTouch() {
        // A player with no spins yet can't press by touch until a Press has run once and set
        // _alreadyShownWheel.
        if (CkmClient.LatestPlayerImage.TotalSpins == 0 && !_alreadyShownWheel) {
            return;
        }

        Press();
    }

    public void Press() {
        if (!_enabled || !gameObject.activeSelf || !Wheel.gameObject.activeSelf) {
            return;
        }

        // IsPressed is set before the busy checks, so even a rejected press counts as held until
        // release.
        IsPressed = true;

        var spinIsAnimating = JellySingletonHolder<IWheelAnimationManager, WheelAnimationManager>.Instance.IsPlaying();
        var transitionManager = JellySingletonHolder<TransitionManager, TransitionManager>.Instance;
        // A transition counts as running while one is in progress or while the current state is
        // anything other than Wheel.
        var transitionIsRunning = transitionManager.IsTransitioning || transitionManager.CurrentState != TransitionManager.TransitionState.Wheel;
        // On a rejected press, _pressFailed stops Update from tracking the hold, and
        // ReleasePirateButton later plays the fail release animation. The fail sound and animation
        // are skipped while auto-spin runs.
        if (spinIsAnimating || IsSpinning || transitionIsRunning) {
            _pressFailed = true;
            if (gameObject.activeSelf && !JellyServiceLocator.AutoSpinController.IsAutoSpinRunning) {
                JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.WheelButtonPressFail);
                _btnAnimation.Play(BUTTON_CLICK_FAIL_ANIMATION_NAME);
            }

            return;
        }

        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.WheelButtonPress);

        //first press fx
        if (CkmClient.LatestPlayerImage.TotalSpins < 1) {
            StartCoroutine(PlayFirstTimeFx());
            _alreadyShownWheel = true;
        }

        _isPressAnimFinish = false;
        _pressFailed = false;
        // If the player let go before the click animation ended, ReleasePirateButton returned
        // early. This callback calls OnRelease again so the release animation still plays.
        StartCoroutine(AnimationUtil.Play(_btnAnimation, BUTTON_CLICK_ANIMATION_NAME, false, 1f, () => {
            _isPressAnimFinish = true;
            if(!IsPressed)
                OnRelease();
        }));
    }

    private IEnumerator PlayFirstTimeFx() {
        var fx = Instantiate(FirstPressFxPrefab);
        fx.transform.parent = transform;
        fx.Play(true);
        // The effect is destroyed one second after the prefab's particle duration, leaving time
        // for the particles to fade out.
        yield return new WaitForSeconds(FirstPressFxPrefab.duration + 1f);
        Destroy(fx.gameObject);
    }

    protected void Update() {
        HandleSpaceKeyIfWeb();

        // Hold time, the colour effect and auto-spin activation are only tracked for a press that
        // was accepted.
        if (IsPressed && !_pressFailed) {
            CountPressingTimeUpdate();
            ChangeButtonColorUpdate();
            CheckAndActivateAutoSpin();
        }

        // Any left mouse button release ends the press, even when the pointer is no longer over
        // the button.
        if (IsPressed && Input.GetMouseButtonUp(0)) {
            OnRelease();
        }
    }

    private void HandleSpaceKeyIfWeb() {
        // On web and desktop builds the space key works like touching the button.
        if (RuntimePlatformHelper.IsWeb || RuntimePlatformHelper.IsDesktop) {
            if (IsSpaceKeyDown()) {
                _lastSpaceClickTime = Time.time;
                Press();
            }
            else if (IsSpaceKeyUp()) {
                OnRelease();
            }
        }
    }

    private void CountPressingTimeUpdate() {
        // Hold time only builds up when auto-spin is available but not yet running. Once it runs,
        // the timer stops.
        var isAutoSpinIgnited = JellyServiceLocator.AutoSpinController.IsAutoSpinActive && !JellyServiceLocator.AutoSpinController.IsAutoSpinRunning;
        if (isAutoSpinIgnited) {
            _continuesPressedTime += Time.unscaledDeltaTime;
        }
    }

    private void ChangeButtonColorUpdate() {
        var autoSpinController = JellyServiceLocator.AutoSpinController;
        if (!autoSpinController.IsAutoSpinActive) {
            return;
        }

        var preIgnitionTimeSecs = autoSpinController.PreIgnitionTimeSecs;
        // Example: with PreIgnitionTimeSecs 0.5, the effect starts on the first frame the hold
        // reaches 0.5 s. _isButtonEffectStarted keeps it from restarting on later frames until
        // StopButtonEffect clears it.
        var shouldTriggerColorAnimation = _continuesPressedTime >= preIgnitionTimeSecs && !_buttonAutoSpinEffect.IsEffectInProgress && !_isButtonEffectStarted;
        if (shouldTriggerColorAnimation) {
            StartButtonEffect(autoSpinController.IgnitionTimeSecs);
        }
    }

    private void StartButtonEffect(float ignitionTimeSecs) {
        _isButtonEffectStarted = true;
        _buttonAutoSpinEffect.StartEffect(ignitionTimeSecs);
    }

    private void CheckAndActivateAutoSpin() {
        var autoSpinController = JellyServiceLocator.AutoSpinController;
        // Once a tutorial popup is scheduled, this check is skipped until the popup callback
        // clears the flag.
        var shouldActivateAutoSpin = autoSpinController.IsAutoSpinActive && !autoSpinController.IsAutoSpinRunning && !_shouldOpenAutoSpinTutorialPopup;
        if (!shouldActivateAutoSpin) {
            return;
        }
        
        var fullIgnitionTimeSecs = autoSpinController.FullIgnitionTimeSecs;
        // Example: with FullIgnitionTimeSecs 2, nothing happens until the button has been held for
        // 2 s of counted time.
        if (_continuesPressedTime < fullIgnitionTimeSecs) {
            return;
        }

        var hasShownTutorialPopup = autoSpinController.HasShownTutorialPopup;
        var isShowAutoSpinTutorialPopupFlagShown = autoSpinController.IsShowTutorialPopupFlag;
        if (hasShownTutorialPopup) {
            ActivateAutoSpin();
        }
        else if (isShowAutoSpinTutorialPopupFlagShown) {
            // The popup isn't opened here. OnFinishSpin or OnTransitionToWheelComplete opens it
            // later, and until then ReleasePirateButton ignores releases.
            ScheduleTutorialPopupShow();
        }
        else {
            ActivateAutoSpin();
        }
    }

    private void ActivateAutoSpin() {
        // Below the minimum island level this returns silently. Update keeps calling it every
        // frame while the button stays held.
        if (!JellyServiceLocator.AutoSpinController.IsMinIslandLevelAchieved) {
            return;
        }

        // Listeners are told first, then the controller starts, then the dark overlay appears;
        // touching the overlay stops auto-spin.
        OnAutoSpinActivate.SafeInvoke();
        JellyServiceLocator.AutoSpinController.StartAutoSpin();
        ShowDarkBackground();
    }

    private void ScheduleTutorialPopupShow() {
        _shouldOpenAutoSpinTutorialPopup = true;
    }

    private void ShowAutoSpinTutorialPopupAndActivate() {
        // When the popup closes, the pending flag is cleared and the popup is marked as seen.
        // Auto-spin then starts and a spin begins right away.
        JellyServiceLocator.AutoSpinController.ShowAutoSpinTutorialPopup(false, () => {
            _shouldOpenAutoSpinTutorialPopup = false;
            JellyServiceLocator.AutoSpinController.HasShownTutorialPopup = true;
            ActivateAutoSpin();
            OnAnimationButtonPress();
        });
    }

    private void OnDarkBackgroundTouched() {
        DeactivateAutoSpin(true);
    }

    private bool DeactivateAutoSpin(bool isStoppedByUser) {
        var transitionManager = JellySingletonHolder<TransitionManager, TransitionManager>.Instance;
        var canDeactivate = transitionManager.CurrentState == TransitionManager.TransitionState.Wheel;

        // Returns false and changes nothing if auto-spin isn't running or the game isn't in the
        // Wheel state. The result is handed back to the Android close-popup event.
        if (!JellyServiceLocator.AutoSpinController.IsAutoSpinRunning || !canDeactivate) {
            return false;
        }

        OnAutoSpinDeactive.SafeInvoke();
        JellyServiceLocator.AutoSpinController.StopAutoSpin(isStoppedByUser);
        HideDarkBackground();
        // Called after StopAutoSpin because ReleasePirateButton does nothing while
        // IsAutoSpinRunning is true.
        ReleasePirateButton(isAutospinDeactivating: true);
        return true;
    }

    private bool OnEscapeClicked() {
        return DeactivateAutoSpin(true);
    }

    private bool IsSpaceKeyDown() {
        // Debounce: after an accepted space press at 10.0 s, a key down at 10.6 s is ignored and
        // one at 11.1 s is accepted. Only accepted presses update _lastSpaceClickTime.
        return Input.GetKeyDown(KeyCode.Space) && Time.time - _lastSpaceClickTime > 1f && IsInputStateValid();
    }

    private bool IsInputStateValid() {
        // Space only counts when input is open to the game world and no dark background is
        // showing.
        return (JellyServiceLocator.InputManager.CurrentInputMode == InputMode.All ||
                JellyServiceLocator.InputManager.CurrentInputMode == InputMode.GameWorldOnly) &&
               !JellySingletonHolder<DarkBackgrounds, DarkBackgrounds>.Instance.IsVisible;
    }

    private bool IsSpaceKeyUp() {
        return Input.GetKeyUp(KeyCode.Space) && IsInputStateValid();
    }

    public void OnRelease() {
        ReleasePirateButton(isAutospinDeactivating: false);
    }

    private void ReleasePirateButton(bool isAutospinDeactivating = false) {
        // While auto-spin runs or a tutorial popup is pending, releases are ignored, so the button
        // stays held and the spin chain continues.
        if (JellyServiceLocator.AutoSpinController.IsAutoSpinRunning || _shouldOpenAutoSpinTutorialPopup) return;

        IsPressed = false;

        StopButtonEffect();

        // Until the click animation ends, only the state is reset; the animation's callback plays
        // the release animation later.
        if (!_isPressAnimFinish) return;

        if (_pressFailed) {
            _btnAnimation.Play(BUTTON_RELEASE_FAIL_ANIMATION_NAME);
            return;
        }

        var releaseButtonAnimationName = isAutospinDeactivating ? BUTTON_AUTOSPIN_RELEASE_ANIMATION_NAME : BUTTON_REGULAR_RELEASE_ANIMATION_NAME;
        _btnAnimation.Play(releaseButtonAnimationName);

        if (_enabled) {
            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.WheelButtonRelease);
        }
    }

    private void StopButtonEffect() {
        _isButtonEffectStarted = false;
        _buttonAutoSpinEffect.StopEffect();
    }

    private void OnFinishSpin(WheelSegmentEconomy resultEconomy) {
        IsSpinning = false;

        // After an Attack/Steal result, the pending tutorial popup waits for
        // OnTransitionToWheelComplete instead of opening here.
        if (_shouldOpenAutoSpinTutorialPopup && !_isInSpecialMode) {
            ShowAutoSpinTutorialPopupAndActivate();
        }
        else if (IsPressed && _enabled) {
            if (_isInSpecialMode) {
                OnRelease();
            }
            else if (JellyServiceLocator.AutoSpinController.IsAutoSpinRunning) {
                OnAnimationButtonPress();
            }
            else if (_pressFailed) {
                // The button was pressed while busy and is still held, so the press is retried now
                // that the wheel has stopped.
                OnTouch();
            }
            else {
                // Still holding after a normal spin starts the next spin straight away, and
                // analytics records it as a continuous press.
                OnAnimationButtonPress();
                AnalyticsManager.IsAutoSpinContinuousPress = true;
            }
        }
    }

    private void ShowDarkBackground() {
        StartCoroutine(JellySingletonHolder<UguiDarkBackgrounds, UguiDarkBackgrounds>.Instance.SetBackground(UguiDarkBackgrounds.BackgroundType.AutoSpinBackground));
        // Removing the handler before adding it keeps it from being subscribed twice when the
        // overlay is shown again.
        JellySingletonHolder<UguiDarkBackgrounds, UguiDarkBackgrounds>.Instance.OnBackgroundClickedEvent -= OnDarkBackgroundTouched;
        JellySingletonHolder<UguiDarkBackgrounds, UguiDarkBackgrounds>.Instance.OnBackgroundClickedEvent += OnDarkBackgroundTouched;
    }

    private void HideDarkBackground() {
        StartCoroutine(JellySingletonHolder<UguiDarkBackgrounds, UguiDarkBackgrounds>.Instance.SetBackground(UguiDarkBackgrounds.BackgroundType.None));
        JellySingletonHolder<UguiDarkBackgrounds, UguiDarkBackgrounds>.Instance.OnBackgroundClickedEvent -= OnDarkBackgroundTouched;
    }

    private void OnAnimationButtonPress() {
        // Input is held to game-world only until SpinWheelCallback unlocks this lock.
        _spinInputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.GameWorldOnly, name, "Spin Button Pressed"));
        var spinType = JellyServiceLocator.ButtonRingController.CurrentSpinType;
        var spinCost = JellyServiceLocator.ButtonRingController.CurrentSpinCost;
        // The wheel starts spinning before the reply only if the spin balance covers the cost.
        // Otherwise the valid-reply branch of SpinWheelCallback starts it.
        if (JellySingletonHolder<GameManager, GameManager>.Instance.Spins >= JellyServiceLocator.ButtonRingController.CurrentSpinCost) {
            SpinWheel();

            TutorialManager.Instance.OnRedButtonPress();

            JellyServiceLocator.GameplayEventBus.ReportSpecialSpin(spinType, spinCost);
        }

        JellyServiceLocator.InputManager.SetModal(gameObject);
        // The request is sent whether or not the local spin started. Wheel.Cheat is passed only
        // when cheats are allowed, otherwise -1.
        CkmClient.SpinWheel(spinType, JellySingletonHolder<GameManager, GameManager>.Instance.CanUseCheat ? Wheel.Cheat : -1,
            SpinWheelCallback);

        JellyServiceLocator.TraceLogManager.WriteEntry("* SPIN!   cash: " + CkmClient.LatestPlayerImage.Cash, "Main");
    }

    private void SpinWheel() {
        IsSpinning = true;
        if (JellyServiceLocator.AutoSpinController.IsAutoSpinRunning) {
            // Auto-spins may use the fast spin, and each one adds to TotalAutoSpinUsed.
            TrySpinWheelFast();

            JellyServiceLocator.AutoSpinController.TotalAutoSpinUsed++;
        }
        else {
            Wheel.StartNormalSpin();
        }
    }

    private void TrySpinWheelFast() {
        var fastSpinController = JellyServiceLocator.FastSpinController;
        var shouldSpinFast = fastSpinController.ShouldSpinFast(JellySingletonHolder<GameManager, GameManager>.Instance.Spins);
        // The fast spin needs both the feature flag and the controller's ShouldSpinFast check on
        // the current spin balance.
        var shouldSpinFastFlagEnabled = fastSpinController.IsFeatureFlagEnabled && shouldSpinFast;
        if (shouldSpinFastFlagEnabled) {
            Wheel.StartFastSpin(fastSpinController.MinSpinTimeSecs);
        }
        else {
            Wheel.StartNormalSpin();
        }
    }

    private void SpinWheelCallback(SpinWheelResponse spinWheelResponse) {
        JellyServiceLocator.InputManager.UnlockInput(_spinInputLock);

        if (spinWheelResponse.IsConnectionFailure) {
            // If the wheel was already spinning, it is stopped with a null result and the cost is
            // added back. Example: Spins 7 and cost 3 set the balance and spin bar to 10.
            if (IsSpinning) {
                Wheel.ReceiveResult(null);
                IsSpinning = false;

                var newSpinBalance = JellySingletonHolder<GameManager, GameManager>.Instance.Spins + JellyServiceLocator.ButtonRingController.CurrentSpinCost;
                CkmClient.LatestPlayerImage.Spins = newSpinBalance;
                JellySingletonHolder<SpinBar, SpinBar>.Instance.UpdateSpinsBarVisual(newSpinBalance);
            }

            JellyServiceLocator.InputManager.ClearModal();
        }
        else if (!spinWheelResponse.IsValid) {
            Wheel.ReceiveResult(null);
            IsSpinning = false;

            // The modal is kept while a message popup is open, except for OutOfSpins, which always
            // clears it.
            if (!JellySingletonHolder<GUIManager, GUIManager>.Instance.MessagePopup.IsOpen) {
                JellyServiceLocator.InputManager.ClearModal();
            }

            if (spinWheelResponse.ErrorCode == ErrorCodeType.OutOfSpins) {
                JellyServiceLocator.InputManager.ClearModal();
                OnNoSpinsLeft();
            }
        }
        else {
            LastSpinResponse = spinWheelResponse;
            // The balance check in OnAnimationButtonPress didn't start the spin, so it starts now,
            // and the bar shows the server's spin count.
            if (!IsSpinning) {
                SpinWheel();
                JellySingletonHolder<SpinBar, SpinBar>.Instance.UpdateSpinsBarVisual(spinWheelResponse.PlayerState.Spins);
            }

            var slotId = spinWheelResponse.SlotId;
            var currentEconomy = JellyServiceLocator.WheelSegmentEconomyManager.GetLatestWheelEconomy();
            var spinEconomy = currentEconomy.GetEconomyForSlot(slotId);
            _isInSpecialMode = spinEconomy.EconomyType == WheelEconomyType.Attack || spinEconomy.EconomyType == WheelEconomyType.Steal;

            if (spinWheelResponse.DidReceiveFBBonus) {
                JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowFacebookConnectedPopup(PopupTrigger.OutOfSpins);

                var userTrackingManager = JellyServiceLocator.UserTrackingManager;
                userTrackingManager.ReportFBConnect();
            }

            // Listeners get the segment economy before the Wheel receives the response.
            if (OnReceivedSpinResult != null) {
                OnReceivedSpinResult(spinEconomy);
            }
            
            Wheel.ReceiveResult(spinWheelResponse);

            AnalyticsManager.LogSpin(JellyServiceLocator.ButtonRingController.CurrentSpinCost,
                spinWheelResponse.PlayerState.TotalSpins, spinEconomy);

            if (JellyServiceLocator.ButtonRingController.CurrentSpinType != SpinType.Normal) {
                AnalyticsManager.SpecialWheelSpin(spinWheelResponse);
            }
        }
    }

    private void OnNoSpinsLeft() {
        // Marking the press as failed stops hold tracking and makes a later release play the fail
        // animation.
        _pressFailed = true;

        StopButtonEffect();

        var autoSpinController = JellyServiceLocator.AutoSpinController;
        var isAutoSpinRunning = autoSpinController.IsAutoSpinRunning;
        var hasPlayerNoSpinsLeft = autoSpinController.IsZeroSpinContinue;

        // During auto-spin, the out-of-spins flow runs only if IsZeroSpinContinue is set; for a
        // manual spin it always runs. Either way, auto-spin is then stopped as not stopped by the
        // user.
        if (isAutoSpinRunning && hasPlayerNoSpinsLeft) {
            OnOutOfSpins(FunnelTrigger.AutoSpin);
        }
        else if (!isAutoSpinRunning) {
            OnOutOfSpins(FunnelTrigger.Click);
        }

        DeactivateAutoSpin(false);
    }

    private void OnOutOfSpins(FunnelTrigger trigger) {
        var isFunnelVariableEnabled = LoginResponseContainer.LoginResponse.Variables.is_out_of_spins_funnel_enabled;
        var isPlayerOutOfSpins = JellyServiceLocator.CkmClient.LatestPlayerImage.Spins <= 0;
        // The funnel is used only when the login variable enables it and the balance is zero or
        // less; otherwise the plain out-of-spins popup shows.
        if (isFunnelVariableEnabled && isPlayerOutOfSpins) {
            StartOutOfSpinsFunnel(trigger);
        }
        else {
            ShowNoSpinsLeft();
        }
    }

    private void StartOutOfSpinsFunnel(FunnelTrigger trigger) {
        var tutorialState = TutorialManager.Instance.CurrentState;
        var isTutorialCompleted = tutorialState == TutorialManager.TutorialState.Ended;
        // Before the tutorial has ended, nothing is shown at all.
        if (!isTutorialCompleted) {
            return;
        }

        // The Android exit popup is turned off before the funnel signal is sent.
        JellyServiceLocator.AndroidInput.IsExitPopupEnbaled = false;
        var signal = JellyServiceLocator.GetSignal<OutOfSpinsTriggerFunnelSignal>();
        signal.Dispatch();
        AnalyticsManager.LogOutOfSpinsFlowStart(trigger);
    }

    private void ShowNoSpinsLeft() {
        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowOutOfSpins(PopupTrigger.OutOfSpins);
        StartCoroutine(JellySingletonHolder<SpinBar, SpinBar>.Instance.PlayNoMoreSpinsEffect());
    }

    public void Enable(bool isVisible) {
        // Disabling the button also disables its collider, so touches stop reaching it, and Press
        // returns early.
        _enabled = isVisible;
        _collider.enabled = isVisible;
    }

    public void OnTransitionToWheelComplete() {
        // Coming back to the wheel clears special mode. It then opens a pending tutorial popup, or
        // resumes auto-spin with its overlay and the next spin.
        _isInSpecialMode = false;
        if (_shouldOpenAutoSpinTutorialPopup) {
            ShowAutoSpinTutorialPopupAndActivate();
        }
        else if (JellyServiceLocator.AutoSpinController.IsAutoSpinRunning) {
            ShowDarkBackground();
            OnAnimationButtonPress();
        }
    }

    protected void OnApplicationPause(bool didPause) {
        // Pausing the app stops a running auto-spin as if the user stopped it, unless bragging has
        // started.
        if (!BragManager.IsBraggingInitiated) {
            DeactivateAutoSpin(true);
        }
    }

    protected void OnDestroy() {
        var android = JellyServiceLocator.AndroidInput;
        android.OnClosePopup -= OnEscapeClicked;
    }

    /// <summary>
    /// Read on every access from JellyServiceLocator, not stored in a field.
    /// </summary>
    private CKMClient CkmClient => JellyServiceLocator.CkmClient;
}
