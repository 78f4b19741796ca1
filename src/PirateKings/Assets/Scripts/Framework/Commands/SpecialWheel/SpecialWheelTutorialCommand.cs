/*
 * Plays the special wheel tutorial with input locked and the side menu tabs, buy button and
 * navigation buttons hidden. Execute retains the command and passes EndTutorialSequence to the
 * tutorial controller as its completion callback. That callback reports the tutorial end to the
 * server, restores the same UI elements, unlocks input and releases the command.
 * HideUnnecessaryUiElements and ReturnUiElements undo each other, so a change to one needs the
 * matching change in the other.
 */
using PirateKings.Assets.Scripts.Framework.Controllers.SpecialWheel;
using PirateKings.Framework.Services;
using PirateKings.GUI.Side_Menus;
using JellyTools;
using PirateKings.Input;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.SpecialWheel
{
    public class SpecialWheelTutorialCommand : Command
    {
        [Inject]
        public CKMClient CkmClient { get; set; }
        [Inject]
        public ISpecialWheelTutorialController TutorialController { get; set; }
        [Inject]
        public ILegacyInputManager InputManager { get; set; }
        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        /// <summary>
        /// Handle returned by LockInput, kept so that UnlockInput releases that same lock.
        /// </summary>
        private InputLockObject _inputLock;

        public override void Execute()
        {
            // Retain keeps the command alive until the controller calls EndTutorialSequence.
            Retain();

            LockInput();
            HideUnnecessaryUiElements();

            // EndTutorialSequence is the only path that unlocks input and releases this command.
            TutorialController.PlaySpecialWheelTutorial(EndTutorialSequence);
        }

        private void HideUnnecessaryUiElements()
        {
            JellyServiceLocator.MainMenuInterface.HideSideMenuTab(true, SideMenuType.All);
            TopRightMenu.Instance.SetBuyButtonActive(false);
            GUIManager.Instance.HideNavigationButtons();
        }

        private void ReturnUiElements()
        {
            JellyServiceLocator.MainMenuInterface.ShowSideMenuTab(SideMenuType.All, true);
            TopRightMenu.Instance.SetBuyButtonActive(true);
            GUIManager.Instance.ShowNavigationButtons(false);
        }

        private void LockInput()
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.None, "Special Wheel Tutprial", "Lock during command", false));
        }

        private void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }

        private void EndTutorialSequence()
        {
            // The server report is sent before the UI and input are restored.
            ReportSpecialWheelTutorialEnd();
            ReturnUiElements();
            UnlockInput();
            Release();
        }

        #region Tutorial Server Calls

        private void ReportSpecialWheelTutorialEnd()
        {
            CkmClient.ReportSpecialWheelTutorialEnd();
        }

        #endregion
    }
}
