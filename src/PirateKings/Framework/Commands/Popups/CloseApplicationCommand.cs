/*
 * Shuts the application down. It locks input with InputMode.None, hides the popup background and
 * logs the end of the session. It then quits through Application.Quit after a delay of 1.0
 * scheduled on the coroutine service.
 */
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Input;
using UnityEngine;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.Popups
{
    public class CloseApplicationCommand : Command
    {
        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }
        
        private InputLockObject _lock;

        public override void Execute()
        {
            // The lock handle is stored in _lock, but nothing in this command unlocks it before
            // quitting.
            _lock = InputManager.LockInput(new InputLockRequest(InputMode.None, "ExitAppLock", "Lock input before app close", true));
            
            PopupManager.HideBackground();
            AnalyticsManager.LogEndSession();
            // Scheduling through WaitFor lets the session-end log and background hide run before
            // ExitGame is called.
            CoroutineService.WaitFor(ExitGame, 1.0f);
        }

        private void ExitGame()
        {
            Debugger.Log("Quit Application",Debugger.LogLevelType.Log);
            Application.Quit();
        }
    }
}
