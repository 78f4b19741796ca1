/*
 * Shows how many spins a special spin used. After Start, the component listens to the gameplay
 * event bus. For each non-regular spin, it writes the amount as a negative number into both text
 * fields and fires an animator trigger. The two Switch methods choose which of the two texts is
 * visible, so one animation can serve both regular and power-up modes. The subscription is removed
 * again in OnDestroy.
 */
using JellyTools;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Behaviours
{
    [RequireComponent(typeof(Animator))]
    public class ShowUsedSpinsAmountAnimation : MonoBehaviour
    {
        /// <summary>
        /// The Animator is looked up once on first use and then cached. RequireComponent ensures
        /// that one exists on the object.
        /// </summary>
        private Animator Animator => _animator ?? (_animator = GetComponent<Animator>());

        private void OnSpecialSpin(SpinType spinType, int usedSpinsAmount)
        {
            // Regular spins are ignored, so the animation only plays for special spins.
            if (spinType == SpinType.Regular)
            {
                return;
            }

            // A minus sign is put in front of the amount, so a usedSpinsAmount of 3 is shown as
            // "-3".
            string usedSpinsAmountAsText = $"-{usedSpinsAmount}";

            // Both texts are updated whichever mode is active, so switching modes later still
            // shows the latest amount.
            _spinsAmountText.text = usedSpinsAmountAsText;
            _powerupAmountText.text = usedSpinsAmountAsText;

            Animator.SetTrigger(PLAY_USED_SPINS_AMOUNT_TRIGGER_NAME);
        }

        private void Start()
        {
            SubscribeToGamePlayEvents();
        }

        private void OnDestroy()
        {
            UnsubscribeFromGameplayEvents();
        }

        public void SubscribeToGamePlayEvents()
        {
            // Removing the handler before adding it means repeated calls still leave exactly one
            // subscription, so the animation never fires twice for one spin.
            JellyServiceLocator.GameplayEventBus.SpecialSpin -= OnSpecialSpin;
            JellyServiceLocator.GameplayEventBus.SpecialSpin += OnSpecialSpin;
        }

        public void UnsubscribeFromGameplayEvents()
        {
            JellyServiceLocator.GameplayEventBus.SpecialSpin -= OnSpecialSpin;
        }

        /// <summary>
        /// Shows the spins text and hides the power-up text. Both texts always hold the same value.
        /// </summary>
        public void SwitchToRegularMode()
        {
            _spinsAmountText.gameObject.SetActive(true);
            _powerupAmountText.gameObject.SetActive(false);
        }

        public void SwitchToPowerupMode()
        {
            _spinsAmountText.gameObject.SetActive(false);
            _powerupAmountText.gameObject.SetActive(true);
        }

        private const string PLAY_USED_SPINS_AMOUNT_TRIGGER_NAME = "play_used_spins_amount";

        [SerializeField] private TextMeshProUGUI _spinsAmountText;
        [SerializeField] private TextMeshProUGUI _powerupAmountText;

        private Animator _animator;
    }
}
