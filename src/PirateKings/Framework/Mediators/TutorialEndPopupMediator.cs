/*
 * Shows the end-of-tutorial reward popup with the number of wheel spins from the login response.
 * OnRegister locks input to UI only, wires the claim click, logs the opening with a spins JSON and
 * fills the view. A claim click only dispatches ClaimEndTutorialRewardSignal and does not close
 * anything. Closing through ClosePopupRequested detaches the click, unlocks input, logs the close
 * and calls CloseView, and OnRemove repeats the detach and unlock.
 */
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Signals.Tutorial;
using PirateKings.Framework.Views;
using Web_Service.ServerObjects.DataObjects;
using PirateKings.Input;
using Web_Service.ServerObjects.Responses;

namespace PirateKings.Framework.Mediators
{
    public class TutorialEndPopupMediator : BasePopupMediator<EmptyPopupData>
    {
        [Inject]
        public TutorialEndPopupView View { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }
        
        [Inject]
        public ClaimEndTutorialRewardSignal ClaimEndTutorialRewardSignal { get; set; }

        private InputLockObject _inputLock;

        /// <summary>
        /// Returns 0 when the login response has no WheelTutorial, and is read afresh on each
        /// access.
        /// </summary>
        public int WheelTutorialEndSpins
        {
            get
            {
                WheelTutorial wheelTutorial = LoginResponseContainer.LoginResponse.WheelTutorial;
                int spinAmount = wheelTutorial == null ? 0 : wheelTutorial.WheelTutorialEndSpins;
                return spinAmount;
            }
        }
        
        public override void OnRegister()
        {
            base.OnRegister();

            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Tutorial End Popup", "Tutorial End Show Popup"));
            SubscribeToEvents();
            SendTutorialEndViewOpen();
            View.SetView(WheelTutorialEndSpins);
        }

        public override void OnRemove()
        {
            // Removal by any path, not only ClosePopupRequested, gives the input back.
            UnSubscribeFromEvents();
            InputManager.UnlockInput(_inputLock);
            
            base.OnRemove();
        }
        
        /// <summary>
        /// The close event is logged before CloseView, and the spin count is read again for it, so
        /// it reflects the login response at close time.
        /// </summary>
        protected override void ClosePopupRequested()
        {
            UnSubscribeFromEvents();
            InputManager.UnlockInput(_inputLock);
            SendTutorialEndViewClosed();
            CloseView(View);
        }

        private void SubscribeToEvents()
        {
            View.ClaimEndTutorialClick += OnClaimClicked;
        }

        private void UnSubscribeFromEvents()
        {
            View.ClaimEndTutorialClick -= OnClaimClicked;
        }

        /// <summary>
        /// Only the signal is dispatched; the popup stays open until a close request or removal.
        /// </summary>
        private void OnClaimClicked()
        {
            ClaimEndTutorialRewardSignal.Dispatch();
        }
        
        private void SendTutorialEndViewOpen()
        {
            string prizeAmountJson = GetTutorialEndPrizeJson(WheelTutorialEndSpins);
            AnalyticsManager.LogPopupOpened(MessagePopup.PopupType.TutorialEndPrize, 
                PopupTrigger.None, -1, string.Empty, string.Empty, -1, prizeAmountJson);
        }

        private void SendTutorialEndViewClosed()
        {
            string prizeAmountJson = GetTutorialEndPrizeJson(WheelTutorialEndSpins);
            AnalyticsManager.LogPopupClosed(MessagePopup.PopupType.TutorialEndPrize, 
                AnalyticsManager.ExtraData.Empty, PopupTrigger.None, -1, string.Empty, 
                string.Empty, -1, prizeAmountJson);
        }

        public string GetTutorialEndPrizeJson(int wheelTutorialEndSpins)
        {
            // Doubled braces are literal braces in string.Format, so 5 spins gives {"spins":5}.
            string json = string.Format("{{\"spins\":{0}}}", wheelTutorialEndSpins);
            return json;
        }
    }
}
