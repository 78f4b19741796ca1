/*
 * Drives a ring of special-wheel icons that the player drags or taps to pick the spin mode. Drags
 * rotate the ring directly. On release or tap, MoveToClosestIcon snaps the ring to a multiple of
 * 45 degrees under an input lock. OnRingMovementEnd then maps the resting angle to an entry of the
 * login response's special wheels, updating the cost text and, when the type changes, analytics,
 * the gameplay event bus and AfterRingRotate. While the feature is locked, releases and taps only
 * play a locked animation, tutorial mode allows one scripted turn, and _ringDirection, set by each
 * gesture, decides which way the snap goes.
 */
using System;
using System.Collections;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Framework;
using PirateKings.Framework.Behaviours;
using PirateKings.Framework.Services;
using PirateKings.Game.Events;
using PirateKings.Input;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PirateKings.Game.Wheel {
    public class ButtonRingController : MonoBehaviour, IButtonRingController, IDragHandler, IEndDragHandler, IPointerClickHandler {
        public event Action BeforeRingRotate;
        public event Action AfterRingRotate;
        private const int RING_CLICK_PITCH = 4;
        /// <summary>
        /// Degrees of rotation for a drag across the full screen width.
        /// </summary>
        private const int SWIPE_MULTIPLIER = 200;
        private const int DEGREES_BETWEEN_ICONS = 45;
        private const int NUMBER_OF_ICONS = 8;
        private const int ROTATIONS_TO_CLOSEST_ICON = 8;
        private const int ROTATIONS_FOR_BOUNCE = 2;
        /// <summary>
        /// Degrees a tap or tutorial turn nudges the ring before snapping, enough to push it past
        /// the current icon.
        /// </summary>
        private const int RANDOM_EPSILON = 10;
        private const int NUMBER_RING_CLICKS = 24;
        /// <summary>
        /// Pixels either side of the screen's horizontal centre where taps are ignored.
        /// </summary>
        private const int EPSILON_FROM_CENTER = 40;
        private const string PLAY_FEATURE_LOCKED_TRIGER_NAME = "play_feature_locked_effect";

        private int _ringDirection;
        private bool _isDragging;
        private bool _wasDragedOnTutorialMode;
        private float _zWhenLastClickedPlayed;
        private SpecialWheels _currentWheel;
        private SpecialWheels[] _specialWheels;

        private Coroutine _runningCoroutine;
        private ICoroutineService _coroutineService;
        /// <summary>
        /// Cached yield instructions, reused on every step instead of allocating new ones.
        /// </summary>
        private readonly WaitForSeconds _waitForRotate = new WaitForSeconds(0.001f);
        private readonly WaitForSeconds _unlockParticlesDelay = new WaitForSeconds(0.2f);

        [SerializeField] private Sprite _attackIcon;
        [SerializeField] private Sprite _stealIcon;
        [SerializeField] private Sprite _shieldIcon;
        [SerializeField] private Sprite _regularIcon;
        [SerializeField] private Sprite _lock;
        [SerializeField] private SpriteRenderer[] buttonIcons;

        [SerializeField] private TextMeshPro _spinsText;
        [SerializeField] private ParticleSystem[] particles;

        [SerializeField] private Animator _featureLockedEffectnimator;
        [SerializeField] private TextMeshPro _opensOnIslandText;

        /// <summary>
        /// In tutorial mode the cost is always taken from the last special wheel.
        /// </summary>
        public int CurrentSpinCost => IsInTutorialMode ? _specialWheels[_specialWheels.Length-1].SpinCost : _currentWheel.SpinCost;
        private bool IsTopBarMenuOpen => JellyServiceLocator.TopWoodBar.IsOpen;
        public bool IsDefaultWheel => _currentWheel.SpinType == SpinType.Normal;
        public SpinType CurrentSpinType => IsInTutorialMode ? SpinType.Tutorial : _currentWheel.SpinType;
        private bool IsSpinning => JellySingletonHolder<IWheel, global::Wheel>.Instance.WheelButton.IsSpinning;

        public bool IsDragable { get; set; }
        public bool IsClickable { get; set; }
        public bool IsInTutorialMode { get; set; }
        private bool IsFeatureLocked { get; set; }

        private void Awake() {
            // The ring starts locked; SetFeatureUnlocked must be called before drag releases and
            // taps snap the ring.
            IsFeatureLocked = true;
            SpecialOfferLockedAnimationEnd end = _featureLockedEffectnimator.GetBehaviour<SpecialOfferLockedAnimationEnd>();

            if (end != null) {
                // Removing before adding keeps the handler from being attached twice.
                end.End -= OnFeatureLockedAnimationEnd;
                end.End += OnFeatureLockedAnimationEnd;
            }

            JellyServiceLocator.GameplayEventBus.FinishIslandSequenceStarted -= OnFinishIslandSequenceStarted;
            JellyServiceLocator.GameplayEventBus.FinishIslandSequenceStarted += OnFinishIslandSequenceStarted;
        }

        private void OnFinishIslandSequenceStarted() {
            // Resetting to zero degrees and running the end step selects the first special wheel.
            transform.localRotation = Quaternion.identity;
            OnRingMovementEnd();
        }

        private void OnFeatureLockedAnimationEnd() {
            _featureLockedEffectnimator.enabled = false;
        }

        private void OnDestroy() {
            SpecialOfferLockedAnimationEnd end =
                _featureLockedEffectnimator.GetBehaviour<SpecialOfferLockedAnimationEnd>();

            if (end != null) {
                end.End -= OnFeatureLockedAnimationEnd;
            }

            JellyServiceLocator.GameplayEventBus.FinishIslandSequenceStarted -= OnFinishIslandSequenceStarted;
        }

        public void Start() {
            IsDragable = false;
            IsClickable = false;
            // The wheel list comes from the login response; its first entry is the initial mode,
            // matching a ring at zero degrees.
            _specialWheels = LoginResponseContainer.LoginResponse.WheelsData.SpecialWheels;
            _coroutineService = JellyServiceLocator.CoroutineService;
            _currentWheel = _specialWheels[0];
            _spinsText.text = _currentWheel.SpinCost.ToString();

            // A count mismatch is only logged; later code still indexes particles by wheel index.
            if (_specialWheels.Length != particles.Length) {
                Debugger.Log("_specialWheels length not valid", Debugger.LogLevelType.Error);
            }

            _opensOnIslandText.text = LoginResponseContainer.LoginResponse.WheelsData.SpecialWheelsIslandlevel.ToString();
        }

        public void InitalizeButtonIcons() {
            // Icons are set only when there are exactly eight wheels, one per 45-degree slot.
            if (_specialWheels.Length != NUMBER_OF_ICONS) {
                Debugger.Log("given number of button ring icons invalid", Debugger.LogLevelType.Error);
                return;
            }
            
            for (var i = 0; i < _specialWheels.Length; i++) {
                var img = GetIconImage(_specialWheels[i].SpinType);
                buttonIcons[i].sprite = img;
            }
        }

        private Sprite GetIconImage(SpinType type) {
            Sprite img = null;

            switch (type) {
                case SpinType.Attack:
                    img = _attackIcon;
                    break;
                case SpinType.Steal:
                    img = _stealIcon;
                    break;
                case SpinType.Shield:
                    img = _shieldIcon;
                    break;
                case SpinType.Normal:
                    img = _regularIcon;
                    break;
                // Unknown types log an error and return a null sprite.
                default:
                    Debugger.Log("no such spin type", Debugger.LogLevelType.Error);
                    break;
            }
            return img;
        }

        public void OnDrag(PointerEventData eventData) {
            // Drags are ignored in tutorial mode, during a spin or while the top bar menu is open;
            // a locked ring still rotates here.
            var breakCondition = !IsDragable || IsInTutorialMode || IsSpinning || IsTopBarMenuOpen;
            if (breakCondition) return;

            // A drag interrupts any snap in progress so the finger takes over.
            if (_runningCoroutine != null) {
                JellyServiceLocator.CoroutineService.StopCoroutine(_runningCoroutine);
            }

            _isDragging = true;
            // Leftward movement (negative x) records direction 1 and rightward movement -1; the
            // snap later continues in that direction.
            _ringDirection = eventData.delta.x < 0 ? 1 : -1;

            // Example: a 540-pixel drag on a 1080-pixel-wide screen turns the ring 100 degrees,
            // opposite in sign to delta.x.
            var swipeDelta = eventData.delta.x / Screen.width * SWIPE_MULTIPLIER;
            transform.Rotate(Vector3.forward, -1 * swipeDelta);

            CheckIfShouldPlayClickSound();
        }

        public void OnEndDrag(PointerEventData eventData) {
            // While locked, ending a drag only plays the locked effect and ends the drag; the ring
            // stays where the drag left it.
            if (IsFeatureLocked && !IsInTutorialMode) {
                PlayFeatureLockedEffect();
                _isDragging = false;
                return;
            }

            var breakCondition = !IsDragable || IsSpinning || IsTopBarMenuOpen;
            if (breakCondition) return;

            if (IsInTutorialMode) {
                DragEndOnTutorialMode();
            }
            else {
                _runningCoroutine = JellyServiceLocator.CoroutineService.StartCoroutine(MoveToClosestIcon());
            }
            _isDragging = false;
        }

        private void OnRingMovementEnd() {
            // Rounds the angle, divides by 45 and wraps, so 134.6 degrees gives index 3, and 359.7
            // rounds to 360, giving 8, which wraps to 0.
            int iconIndex = (int) (Mathf.Round(transform.eulerAngles.z) / DEGREES_BETWEEN_ICONS) % _specialWheels.Length;
            var targetWheel = _specialWheels[iconIndex];
            // The cost text updates on every stop, while events follow only a change of spin type.
            _spinsText.text = targetWheel.SpinCost.ToString();
            
            if (targetWheel.SpinType == _currentWheel.SpinType) return;

            // The end event is logged before ReportSpinModeChange replaces _currentWheel, so it
            // carries the old type and cost, and the start event carries the new type.
            AnalyticsManager.LogSpecialWheelEnd(CurrentSpinType, CurrentSpinCost);

            ReportSpinModeChange(targetWheel);
            AnalyticsManager.LogSpecialWheelStart(CurrentSpinType);

            AfterRingRotate.SafeInvoke();
        }

        private void ReportSpinModeChange(SpecialWheels newWheel) {
            IPirateKingsGameplayEventBus eventBus = JellyServiceLocator.GameplayEventBus;

            // Normal resets the mode instead of reporting a change; the sound and the new current
            // wheel apply for every type, unknown ones included.
            switch (newWheel.SpinType) {
                case SpinType.Attack:
                    eventBus.ReportPirateKingsButtonSpinModeChanged(WheelEconomyType.Attack);
                    break;
                case SpinType.Steal:
                    eventBus.ReportPirateKingsButtonSpinModeChanged(WheelEconomyType.Steal);
                    break;
                case SpinType.Shield:
                    eventBus.ReportPirateKingsButtonSpinModeChanged(WheelEconomyType.Shield);
                    break;
                case SpinType.Normal:
                    eventBus.ReportPirateKingsButtonSpinModeReset();
                    break;
                default:
                    Debugger.Log("no such spin type", Debugger.LogLevelType.Error);
                    break;
            }

            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(
                AudioManager.SoundFXType.SpecialWheelIconsChange);
            _currentWheel = newWheel;
        }

        private IEnumerator MoveToClosestIcon() {
            // Input stays locked for the whole snap and is released only after OnRingMovementEnd
            // has run.
            InputLockObject inputLock = JellyServiceLocator.InputManager.LockInput(
                new InputLockRequest(InputMode.None, gameObject.name, "RotationToClosestIcon"));
            var rotationToClosestIcon = GetRotationToClosestIcon();

            // The snap runs in ten steps of one eighth each, overshooting by two eighths, and the
            // bounce loop turns back those two eighths. Example: 16 degrees needed gives 2 per
            // step, 20 forward, 4 back.
            var partialRotationToClosestIcon = rotationToClosestIcon / ROTATIONS_TO_CLOSEST_ICON;
            for (int i = 0; i < ROTATIONS_TO_CLOSEST_ICON + ROTATIONS_FOR_BOUNCE; i++) {
                transform.Rotate(Vector3.forward, -partialRotationToClosestIcon);
                CheckIfShouldPlayClickSound();
                yield return _waitForRotate;
            }

            for (int i = 0; i < ROTATIONS_FOR_BOUNCE; i++) {
                transform.Rotate(Vector3.forward, partialRotationToClosestIcon);
                yield return _waitForRotate;
            }

            OnRingMovementEnd();

            JellyServiceLocator.InputManager.UnlockInput(inputLock);
        }

        private float GetRotationToClosestIcon() {
            // Returns how far, in degrees, to turn back (positive) or forward (negative) to the
            // nearest icon in _ringDirection; the caller rotates by its negation. Example at 100
            // degrees: direction -1 gives 10, ending at 90; direction 1 gives -35, ending at 135.
            var diffDegree = transform.eulerAngles.z % DEGREES_BETWEEN_ICONS;
            if (diffDegree.Equals(0)) {
                return 0f;
            }

            if (_ringDirection > 0) {
                diffDegree = -1 * (DEGREES_BETWEEN_ICONS - diffDegree);
            }

            return diffDegree;
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (IsFeatureLocked && !IsInTutorialMode) {
                PlayFeatureLockedEffect();
                return;
            }

            var breakCondition = _isDragging || !IsClickable || IsInTutorialMode || IsSpinning || IsTopBarMenuOpen;
            if (breakCondition) return;

            // Taps within 40 pixels of the horizontal centre are ignored, so only a clear side can
            // be picked.
            var distanceFromCenter = Mathf.Abs(0.5f * Screen.width - eventData.position.x);
            if (distanceFromCenter < EPSILON_FROM_CENTER)
                return;

            _coroutineService.StopCoroutine(_runningCoroutine);

            // Right-side taps step the ring forward one icon and left-side taps step it back one:
            // from 90 degrees, a right tap nudges to 100 and snaps to 135, and a left tap nudges
            // to 80 and snaps to 45.
            var rightSide = eventData.position.x > 0.5f * Screen.width;
            _ringDirection = rightSide ? 1 : -1;

            transform.Rotate(Vector3.forward, _ringDirection * RANDOM_EPSILON);
            _runningCoroutine = _coroutineService.StartCoroutine(MoveToClosestIcon());
        }

        public IEnumerator PlayUnlockRingAnimation() {
            // Starting the offset at the last index lights the icons in the order 7, 0, 1, ... 6
            // for eight entries, one every 0.2 seconds, setting each icon's sprite as it goes.
            var startOffset = particles.Length - 1;
            for (int i = 0; i < particles.Length; i++) {
                int index = (i + startOffset) % particles.Length;
                JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(
                    AudioManager.SoundFXType.ButtonRingIconUnlock);
                particles[index].Play();
                var icon = GetIconImage(_specialWheels[index].SpinType);
                buttonIcons[index].sprite = icon;
                yield return _unlockParticlesDelay;
            }
        }

        public void DragEndOnTutorialMode() {
            // Runs at most once; from a ring at zero degrees, the nudge to 350 and the snap to 315
            // land on index 7, the last wheel.
            if (_wasDragedOnTutorialMode) return;
            BeforeRingRotate.SafeInvoke();
            _ringDirection = -1;
            transform.Rotate(Vector3.forward, _ringDirection * RANDOM_EPSILON);
            _runningCoroutine = _coroutineService.StartCoroutine(MoveToClosestIcon());
            _wasDragedOnTutorialMode = true;
        }

        private void PlayFeatureLockedEffect() {
            // The animator is enabled here and disabled again by OnFeatureLockedAnimationEnd when
            // the locked animation's behaviour reports its end.
            _featureLockedEffectnimator.enabled = true;
            _featureLockedEffectnimator.SetTrigger(PLAY_FEATURE_LOCKED_TRIGER_NAME);
        }

        public void SetFeatureLocked() {
            IsFeatureLocked = true;
        }

        public void SetFeatureUnlocked() {
            IsFeatureLocked = false;
        }

        private void CheckIfShouldPlayClickSound() {
            // Angles are grouped in 24-degree bands, so a click sounds whenever the ring crosses a
            // multiple of 24 since the last check, e.g. from 47 to 49 degrees; each call plays at
            // most one click.
            var currentTickZ = (int) (transform.rotation.eulerAngles.z / NUMBER_RING_CLICKS);
            var lastTickZ = (int) (_zWhenLastClickedPlayed / NUMBER_RING_CLICKS);
            var shouldPlayTicSound = currentTickZ - lastTickZ != 0;
            if (shouldPlayTicSound)
                JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.UIClick, false, 0f, RING_CLICK_PITCH);
            _zWhenLastClickedPlayed = transform.rotation.eulerAngles.z;
        }
    }
}
