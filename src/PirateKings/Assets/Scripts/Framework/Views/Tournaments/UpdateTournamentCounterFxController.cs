/*
 * Plays the effect of a tournament skull flying to the points counter. It starts every wheel
 * special effect, writes the received points as "+N" and fires the skull animation trigger. Awake
 * registers a callback for the skull_reached_counter animator state. When that callback fires, it
 * resolves the promise the caller supplied, so work chained on the returned promise runs once the
 * skull arrives. The public sound methods each play one effect through AudioManager.
 */
using Experiments.PirateKings.Animation;
using PirateKings.Assets.Scripts.Framework.Views.Controller;
using RSG;
using TMPro;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Views.Tournaments
{
    public class UpdateTournamentCounterFxController : MonoBehaviour
    {
        //----------------------------
        // Instance Member Variables
        //----------------------------
        #region Public Member Variables
        #endregion

        private const string SKULL_REACHED_COUNTER_STATE_NAME = "skull_reached_counter";

        private const string PLAY_SKULL_ANIMATION_TRIGGER_NAME = "play_skull_animation";
        /// <summary>
        /// Formats the points label, so 25 becomes "+25".
        /// </summary>
        private const string RECEIVED_POINTS_AMOUNT_FORMAT_STRING = "+{0}";

        [SerializeField] private Animator _animator = null;
        /// <summary>
        /// Each effect is played once per skull effect, before the animation trigger fires.
        /// </summary>
        [SerializeField] private SpecialWinEffect[] _wheelSpecialEffects = null;
        [SerializeField] private TextMeshProUGUI _receivedPointsText = null;

        #region Private Constants
        #endregion

        #region Private Member Variables

        private AnimatorEventTriggersController _animatorEventController;
        /// <summary>
        /// Caller-owned promise from the latest TournamentSkullToPointerEffect call; a later call
        /// replaces it, and the next state callback resolves only the newest one.
        /// </summary>
        private Promise _tournamentSkullAnimationEndPromise;
        #endregion

        //--------------------------
        // Instance Properties
        //--------------------------
        #region Getters and Setters

        #endregion

        //--------------------------
        // Instance Methods
        //--------------------------
        #region Unity Lifecycle

        private void Awake()
        {
            var animatorTriggers = new[]
            {
                new AnimatorEventTriggerData(SKULL_REACHED_COUNTER_STATE_NAME, null, OnSkullReachedCounter)                              
            };
            _animatorEventController = new AnimatorEventTriggersController(_animator, animatorTriggers);
        }

        private void OnDestroy()
        {
            // Guarded so that no dispose is attempted if the controller was never created.
            if (_animatorEventController != null)
            {
                _animatorEventController.Dispose();
            }
        }

        #endregion

        #region Private Methods

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the same promise it was given; that promise is resolved in
        /// OnSkullReachedCounter, not here.
        /// </summary>
        public IPromise TournamentSkullToPointerEffect(int pointsAmount, Promise promise)
        {
            _tournamentSkullAnimationEndPromise = promise;
            PlaySpecialWheelEffects();
            _receivedPointsText.text = string.Format(RECEIVED_POINTS_AMOUNT_FORMAT_STRING, pointsAmount);
            _animator.SetTrigger(PLAY_SKULL_ANIMATION_TRIGGER_NAME);

            return _tournamentSkullAnimationEndPromise;
        }
        
        private void PlaySpecialWheelEffects()
        {
            // With no effects assigned, the skull animation plays alone.
            if (_wheelSpecialEffects == null)
            {
                return;
            }

            foreach (var wheelSpecialEffect in _wheelSpecialEffects)
            {
                wheelSpecialEffect.PlayEffect();
            }
        }

        private void OnSkullReachedCounter()
        {
            // Skips the callback when no effect call has stored a promise yet.
            if (_tournamentSkullAnimationEndPromise == null)
            {
                return;
            }

            _tournamentSkullAnimationEndPromise.Resolve();
        }
       
        public void OnSkullAppears()
        {
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.GenericTournamentSkullAppear);
        }

        public void OnSkullBeginFlight()
        {
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.ChristmasTournamentSkullFlight);
        }

        public void OnSkullBounce()
        {
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.ChristmasTournamentSkullBounce);
        }
        #endregion
    }
}
