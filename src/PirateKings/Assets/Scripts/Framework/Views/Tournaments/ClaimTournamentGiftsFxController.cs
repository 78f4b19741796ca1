/*
 * Plays the tournament prize-claim effect. It fills up to four gift image slots with a sprite
 * chosen by each gift's valuable type, sets the animator's gift count and claim trigger, and
 * returns a promise. Awake builds the type-to-sprite map and registers a callback for the
 * claim_animation_end animator state. When the animator reaches that state, the stored promise
 * resolves, so callers can chain work after the animation. The public sound methods each play one
 * effect through AudioManager.
 */
using System.Collections.Generic;
using Experiments.PirateKings.Animation;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.Views.Controller;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Framework.Views.Tournaments
{
	public class ClaimTournamentGiftsFxController : MonoBehaviour
	{
		//----------------------------
		// Instance Member Variables
		//----------------------------
		#region Public Member Variables
		#endregion


		[SerializeField] private Sprite _shieldSprite = null;
		[SerializeField] private Sprite _spinsSprite = null;
		[SerializeField] private Sprite _cashSprite = null;
		[SerializeField] private Sprite _dailyCoinSprite = null;
		[SerializeField] private Animator _animator = null;
		/// <summary>
		/// Gift slots are filled in list order and indexed up to four times, so this array needs at
		/// least as many entries as the gifts shown.
		/// </summary>
		[SerializeField] private Image[] _giftsImage = null;

		#region Private Constants

		private const string GIFTS_AMOUNT_PARAMETER_NAME = "gifts_amount";
		private const string CLAIM_TRIGGER_NAME = "claim";

		private const string CLAIM_ANIMATION_STATE_NAME = "claim_animation_end";
		/// <summary>
		/// Built in Awake; a gift type with no entry here makes the lookup in
		/// PlayClaimTournamentPrizeEffect throw.
		/// </summary>
		private IDictionary<GiftValuableType, Sprite> _giftTypeToSprite;

		#endregion

		#region Private Member Variables

		private AnimatorEventTriggersController _animatorEventController;
		/// <summary>
		/// Holds the promise from the latest play call; each call replaces it, and
		/// OnClaimAnimationEnd resolves it.
		/// </summary>
		private Promise _playAnimationPromise;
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
		    _giftTypeToSprite = new Dictionary<GiftValuableType, Sprite>
		    {
		        {GiftValuableType.Shield, _shieldSprite},
                {GiftValuableType.Spins, _spinsSprite},
                {GiftValuableType.Cash, _cashSprite},
                {GiftValuableType.SlotCoin, _dailyCoinSprite}
		    };

			var animatorTriggers = new[]
            {
                new AnimatorEventTriggerData(CLAIM_ANIMATION_STATE_NAME, null, OnClaimAnimationEnd)                              
            };
            _animatorEventController = new AnimatorEventTriggersController(_animator, animatorTriggers);
        }

        private void OnDestroy()
        {
            // Unregisters the animator state callback set up in Awake.
            _animatorEventController.Dispose();
        }

        #endregion

        #region Private Methods

        #endregion

        #region Public Methods

        public IPromise PlayClaimTournamentPrizeEffect(List<TournamentValuableGift> gifts)
        {
            // With nothing to animate, an already resolved promise is returned and the animator is
            // left untouched.
            if (gifts == null || gifts.Count <= 0)
            {
                return Promise.Resolved();
            }

            // At most four gifts are shown: six gifts give 4 and two gifts give 2, and this same
            // count is passed to the animator parameter.
            var iterationsCount = Mathf.Min(4, gifts.Count);
            for (int i = 0; i < iterationsCount; i++)
            {
               var gift = gifts[i];
               _giftsImage[i].sprite = _giftTypeToSprite[gift.Valuable];
            }

            _playAnimationPromise = new Promise();
            _animator.SetInteger(GIFTS_AMOUNT_PARAMETER_NAME, iterationsCount);
            _animator.SetTrigger(CLAIM_TRIGGER_NAME);

            return _playAnimationPromise;
        }
        private void OnClaimAnimationEnd()
        {
            _playAnimationPromise.Resolve();
        }
        public void OnPrizesAppear()
        {
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.ChristmasPrizesAppear);
        }

        public void OnPrizeBeginFlight()
        {
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.ChristmasPrizeBeginFlight);
        }

        public void OnPrizesCameToGiftBox()
        {
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.ChristmasPrizesCameToGiftBox);
        }
        #endregion
    }
}
