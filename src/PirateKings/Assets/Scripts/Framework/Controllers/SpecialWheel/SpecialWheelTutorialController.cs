/*
 * Decides at login whether the special-wheel tutorial must run, then drives it stage by stage.
 * InitializeTutorial either unlocks the button ring at once or dispatches StartTutorialSignal,
 * which can happen immediately, after a stored attack or steal transition, or at a later island
 * level. PlaySpecialWheelTutorial runs the sequence: a bonus-spins animation, a guided ring swipe,
 * then a guided first spin, with each stage started from the previous stage's event handler. The
 * handlers share _inputLock, _canPlayTutorialAnimation and _handAnimationCoroutine, and each stage
 * releases the previous input lock before taking its own. The callback passed to
 * PlaySpecialWheelTutorial is invoked once, when the first tutorial spin starts.
 */
namespace PirateKings.Assets.Scripts.Framework.Controllers.SpecialWheel
{
    using System;
    using System.Collections;
    using JellyTools;
    using JellyTools.Extensions;
    using PirateKings.Assets.Scripts.Framework.Signals.SpecialWheel;
    using PirateKings.Framework.DataTypes;
    using PirateKings.Framework.Services;
    using PirateKings.Game.Events;
    using PirateKings.Game.Wheel;
    using PirateKings.Input;
    using UnityEngine;

    public class SpecialWheelTutorialController : MonoBehaviour, ISpecialWheelTutorialController
    {
        [SerializeField]
        private Wheel _wheel;
        [SerializeField]
        private Transform _handSwipeAnimationStartPosition;
        [SerializeField]
        private GameObject _buttonRingObject;
        [SerializeField]
        private GameObject _buttonObject;

        /// <summary>
        /// One cached WaitForSeconds is yielded by both hand animation loops, so each gesture
        /// repeats every 1.5 seconds without allocating a new wait object.
        /// </summary>
        private readonly WaitForSeconds _handAnimationDelay = new WaitForSeconds(1.5f);

        /// <summary>
        /// Set by PlaySpecialWheelTutorial, then invoked and cleared in OnSpinStarted, so it runs
        /// at most once per tutorial.
        /// </summary>
        private Action _tutorialEndCallback;
        /// <summary>
        /// Spins credited to the player when the bonus-spins animation ends; copied from the ring's
        /// current spin cost when the tutorial starts.
        /// </summary>
        private int _additionalSpinsCount;
        private Coroutine _handAnimationCoroutine;
        /// <summary>
        /// Loop condition for both hand animation coroutines; every handler that ends a hint clears
        /// it and also stops _handAnimationCoroutine.
        /// </summary>
        private bool _canPlayTutorialAnimation;
        /// <summary>
        /// Holds only the current stage's lock; each stage unlocks it before storing a new one.
        /// </summary>
        private InputLockObject _inputLock;
        /// <summary>
        /// Island level at which a deferred tutorial becomes due; OnWheelSwitchAnimationEnded
        /// compares against it.
        /// </summary>
        private int _featureOpensOnIsland;

        public StartSpecialWheelTutorialSignal StartTutorialSignal { get { return JellyServiceLocator.GetSignal<StartSpecialWheelTutorialSignal>(); } }
        private ILegacyInputManager InputManager { get { return JellyServiceLocator.InputManager; } }
        private IPirateKingsGameplayEventBus GameplayEvents { get { return JellyServiceLocator.GameplayEventBus; } }
        private CKMClient CkmClient { get { return JellyServiceLocator.CkmClient; } }
        private ICoroutineService CoroutineService { get { return JellyServiceLocator.CoroutineService; } }
        private IButtonRingController ButtonRingController { get { return JellyServiceLocator.ButtonRingController; } }

        /// <summary>
        /// Returns how the tutorial will be shown and arms that path; the ring is marked
        /// feature-locked before anything else, so every path starts from a locked ring.
        /// </summary>
        public SpecialWheelTutorialInitalizationType InitializeTutorial(LoginResponse loginResponse)
        {
            ButtonRingController.SetFeatureLocked();
            SpecialWheelTutorialInitalizationType postInitalizationType = SpecialWheelTutorialInitalizationType.NoNeedToPlay;
            Web_Service.ServerObjects.Wheel.WheelsData wheelData = loginResponse.WheelsData;

            // A finished tutorial fully enables and unlocks the ring and returns NoNeedToPlay
            // without touching any other state.
            if (wheelData.DidSpecialWheelsTutorial)
            {
                ButtonRingController.InitalizeButtonIcons();
                ButtonRingController.IsDragable = true;
                ButtonRingController.IsClickable = true;
                ButtonRingController.SetFeatureUnlocked();
                return postInitalizationType;
            }

            // The ring stays neither draggable nor clickable until the tutorial re-enables
            // dragging after the bonus spins and restores clicking after the first tutorial spin.
            DisableButtonRing();
            _featureOpensOnIsland = wheelData.SpecialWheelsIslandlevel;
            // Due now when the required island level is not above the player's latest island; with
            // a required level of 3, a player on island 3 or 4 starts now. The future case is the
            // exact complement, e.g. a player on island 2.
            bool featureShouldBeActiveNow = !wheelData.DidSpecialWheelsTutorial &&
                                            !(wheelData.SpecialWheelsIslandlevel > CkmClient.LatestPlayerIslandImage.Level);
            bool featureShouldBeActiveInFuture = !wheelData.DidSpecialWheelsTutorial &&
                                                 wheelData.SpecialWheelsIslandlevel > CkmClient.LatestPlayerIslandImage.Level;

            if (featureShouldBeActiveNow)
            {
                // A stored attack or steal result from login defers the start to the end of a
                // screen transition, but only when that slot's economy is Attack or Steal.
                if (loginResponse.StoredAttackOrSteal != null)
                {
                    postInitalizationType = SpecialWheelTutorialInitalizationType.PlayAfterStoredAttackOrSteal;
                    QueueTutorialAfterStoredStealOrAttack(loginResponse.StoredAttackOrSteal);
                }
                else
                {
                    postInitalizationType = SpecialWheelTutorialInitalizationType.PlayOnEnterGame;
                    LoginResponseContainer.IsPromotionalQueued = false;
                    BeginTutorial();
                }
            }
            else if(featureShouldBeActiveInFuture)
            {
                QueueTutorialToFinishIsland();
                postInitalizationType = SpecialWheelTutorialInitalizationType.PlayAfterIslandFinish;
            }

            return postInitalizationType;
        }

        private void BeginTutorial()
        {
            StartTutorialSignal.Dispatch();
        }

        /// <summary>
        /// Looks up the stored result's slot in the latest wheel economy; Attack and Steal both
        /// wait for the next transition, and any other economy type subscribes to nothing, so this
        /// path queues no start for it.
        /// </summary>
        private void QueueTutorialAfterStoredStealOrAttack(SpinWheelResponse response)
        {
            int slotID = response.SlotId;
            WheelEconomy currentEconomy = JellyServiceLocator.WheelSegmentEconomyManager.GetLatestWheelEconomy();
            WheelSegmentEconomy slotEconomy = currentEconomy.GetEconomyForSlot(slotID);

            switch (slotEconomy.EconomyType)
            {
                case WheelEconomyType.Attack:
                    SubscribeToTransitions();
                    break;
                case WheelEconomyType.Steal:
                    SubscribeToTransitions();
                    break;
                default:
                    break;
            }
        }

        private void DisableButtonRing()
        {
            ButtonRingController.IsDragable = false;
            ButtonRingController.IsClickable = false;
        }

        private void QueueTutorialToFinishIsland()
        {
            // Removing before adding keeps a single subscription even if this runs more than once;
            // the same pattern is used for every event subscription here.
            GameplayEvents.WheelSwitchAnimationCompletelyEnd -= OnWheelSwitchAnimationEnded;
            GameplayEvents.WheelSwitchAnimationCompletelyEnd += OnWheelSwitchAnimationEnded;
        }

        private void SubscribeToTransitions()
        {
            TransitionManager.Instance.OnTransitionEnd -= OnTransitionEnd;
            TransitionManager.Instance.OnTransitionEnd += OnTransitionEnd;
        }

        /// <summary>
        /// Runs after every wheel switch animation. If the feature opens on island 5, level 4 is
        /// ignored, while level 5 unsubscribes and starts the tutorial, so the start happens only
        /// once.
        /// </summary>
        private void OnWheelSwitchAnimationEnded(int currentIslandLevel)
        {
            if (currentIslandLevel >= _featureOpensOnIsland)
            {
                GameplayEvents.WheelSwitchAnimationCompletelyEnd -= OnWheelSwitchAnimationEnded;
                BeginTutorial();
            }
        }

        private void OnTransitionEnd(TransitionManager.TransitionState transitionTarget)
        {
            // Only the Out state starts the tutorial; other states leave the subscription in place
            // for a later transition.
            if (transitionTarget == TransitionManager.TransitionState.Out)
            {
                LoginResponseContainer.IsPromotionalQueued = false;
                TransitionManager.Instance.OnTransitionEnd -= OnTransitionEnd;
                BeginTutorial();
            }
        }

        /// <summary>
        /// Entry point of the sequence: all input is locked with InputMode.None while the
        /// bonus-spins animation plays on _wheel through the coroutine service, and
        /// OnSpinsAdditionAnimationFxEnded continues from there.
        /// </summary>
        public void PlaySpecialWheelTutorial(Action callback)
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.None, "Special Wheel Tutorial", "Lock all during spins addition"));
            SwitchButtonToTutorialMode();
            _additionalSpinsCount = ButtonRingController.CurrentSpinCost;
            _tutorialEndCallback = callback;
            CoroutineService.StartCoroutine(_wheel.PlaySpinsResultAnimationFx(OnSpinsAdditionAnimationFxEnded));
        }

        /// <summary>
        /// Credits the recorded spins and refreshes the spin bar, then narrows input to the ring
        /// and listens for the ring rotating and the spin mode changing. The swipe hint starts
        /// after 2 seconds, while dragging is enabled immediately.
        /// </summary>
        private void OnSpinsAdditionAnimationFxEnded()
        {
            CkmClient.LatestPlayerImage.Spins += _additionalSpinsCount;
            SpinBar.Instance.UpdateSpinsBarVisual(CkmClient.LatestPlayerImage.Spins);

            LockPirateKingsButtonInputOnRing();
            SubscribeToButtonEvents();
            CoroutineService.WaitFor(() =>
            {
                _canPlayTutorialAnimation = true;
                _handAnimationCoroutine = CoroutineService.StartCoroutine(PlaySwipeRingTutorialAnimation());
            }, 2f);
            ButtonRingController.IsDragable = true;
        }

        /// <summary>
        /// Releases the previous lock before taking a UGUI-only one, and replaces any existing
        /// modal set with the ring object alone.
        /// </summary>
        private void LockPirateKingsButtonInputOnRing()
        {
            InputManager.UnlockInput(_inputLock);
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Special Wheel Tutorial", "Unlock only button's ring"));
            InputManager.ClearModal();
            InputManager.SetModal(true, new[] { _buttonRingObject });
        }

        /// <summary>
        /// Same swap for the press stage: a GameWorldOnly lock, with the button object as the only
        /// modal target.
        /// </summary>
        private void LockPirateKingsButtonInputOnButton()
        {
            InputManager.UnlockInput(_inputLock);
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.GameWorldOnly, "Special Wheel Tutorial", "Unlock only button for press"));
            InputManager.ClearModal();
            InputManager.SetModal(new[] { _buttonObject });
        }

        private void SwitchButtonToTutorialMode()
        {
            ButtonRingController.IsInTutorialMode = true;
        }

        /// <summary>
        /// Press stage: starts the press-for-spin hand loop, listens for the spin starting and
        /// finishing, and restricts input to the button.
        /// </summary>
        private void SwitchButtonToFirstSpinTutorialMode()
        {
            _canPlayTutorialAnimation = true;
            _handAnimationCoroutine = CoroutineService.StartCoroutine(PlayPressForSpinTutorialAnimation());
            SubscribeToSpinStartedEvent();
            SubscribeToOnFinishSpinEvent();
            LockPirateKingsButtonInputOnButton();
        }

        /// <summary>
        /// Restores normal button behaviour; called once the first tutorial spin finishes.
        /// </summary>
        private void SwitchButtonToRegularMode()
        {
            ButtonRingController.IsInTutorialMode = false;
            ButtonRingController.IsClickable = true;
            ButtonRingController.IsDragable = true;
        }

        private void SubscribeToButtonEvents()
        {
            GameplayEvents.PirateKingsButtonSpinModeChanged -= OnSpecialWheelModeChanged;
            GameplayEvents.PirateKingsButtonSpinModeChanged += OnSpecialWheelModeChanged;

            ButtonRingController.BeforeRingRotate -= OnBeforeRingRotates;
            ButtonRingController.BeforeRingRotate += OnBeforeRingRotates;
        }

        /// <summary>
        /// Runs when the player begins rotating the ring: it ends the swipe hint and its click
        /// animation, then plays the ring unlock animation.
        /// </summary>
        private void OnBeforeRingRotates()
        {
            _canPlayTutorialAnimation = false;
            TutorialAssets.Instance.StopButtonClickAnimationNoFadeInFadeOut();
            CoroutineService.StopCoroutine(_handAnimationCoroutine);
            CoroutineService.StartCoroutine(ButtonRingController.PlayUnlockRingAnimation());
        }

        private void UnsubscibeFromButtonEvents()
        {
            GameplayEvents.PirateKingsButtonSpinModeChanged -= OnSpecialWheelModeChanged;
            ButtonRingController.BeforeRingRotate -= OnBeforeRingRotates;
        }

        /// <summary>
        /// A spin mode change completes the swipe stage. Both handlers are removed so this runs
        /// once, the hint stops, and the press stage begins after 1 second.
        /// </summary>
        private void OnSpecialWheelModeChanged(WheelEconomyType economyType)
        {
            UnsubscibeFromButtonEvents();
            _canPlayTutorialAnimation = false;
            TutorialAssets.Instance.StopButtonClickAnimationNoFadeInFadeOut();
            CoroutineService.StopCoroutine(_handAnimationCoroutine);
            CoroutineService.WaitFor(SwitchButtonToFirstSpinTutorialMode, 1);
        }

        private void SubscribeToSpinStartedEvent()
        {
            Wheel.Instance.OnSpinStarterd -= OnSpinStarted;
            Wheel.Instance.OnSpinStarterd += OnSpinStarted;
        }

        private void SubscribeToOnFinishSpinEvent()
        {
            Wheel.Instance.OnFinishSpin -= OnFinishSpined;
            Wheel.Instance.OnFinishSpin += OnFinishSpined;
        }

        private void UnsubscribeFromOnFinishSpinEvent()
        {
            Wheel.Instance.OnFinishSpin -= OnFinishSpined;
        }

        /// <summary>
        /// Fires after the first tutorial spin ends and removes itself, so later spins do not reset
        /// the button.
        /// </summary>
        private void OnFinishSpined(WheelSegmentEconomy economy)
        {
            SwitchButtonToRegularMode();
            UnsubscribeFromOnFinishSpinEvent();
        }

        private void UnsubscribeFromSpinStartedEvent()
        {
            Wheel.Instance.OnSpinStarterd -= OnSpinStarted;
        }

        /// <summary>
        /// The first spin start ends the tutorial: the hint stops, the input lock and modal are
        /// released, the feature is unlocked, and the stored callback runs once and is cleared.
        /// Regular button mode follows later in OnFinishSpined.
        /// </summary>
        private void OnSpinStarted(bool isAutoSpin)
        {
            UnsubscribeFromSpinStartedEvent();
            TutorialAssets.Instance.StopButtonClickAnimationNoFadeInFadeOut();

            _canPlayTutorialAnimation = false;
            CoroutineService.StopCoroutine(_handAnimationCoroutine);

            InputManager.UnlockInput(_inputLock);
            InputManager.ClearModal();
            ButtonRingController.SetFeatureUnlocked();
            _tutorialEndCallback.SafeInvoke();
            _tutorialEndCallback = null;
        }

        /// <summary>
        /// Replays the swipe gesture at _handSwipeAnimationStartPosition every 1.5 seconds. The
        /// flag is only checked after each wait, so handlers also stop the coroutine to end the
        /// hint at once.
        /// </summary>
        private IEnumerator PlaySwipeRingTutorialAnimation()
        {
            while (_canPlayTutorialAnimation)
            {
                TutorialAssets.Instance.PlayHandAnimation(TutorialAssets.HandAnimations.SwipeToSwitchSpecialWheelMode, _handSwipeAnimationStartPosition.position);
                yield return _handAnimationDelay;
            }
        }

        /// <summary>
        /// Same loop for the press gesture, placed at the same start transform.
        /// </summary>
        private IEnumerator PlayPressForSpinTutorialAnimation()
        {
            while (_canPlayTutorialAnimation)
            {
                TutorialAssets.Instance.PlayHandAnimation(TutorialAssets.HandAnimations.PressButtonAnimation, _handSwipeAnimationStartPosition.position);
                yield return _handAnimationDelay;
            }
        }
    }
}
