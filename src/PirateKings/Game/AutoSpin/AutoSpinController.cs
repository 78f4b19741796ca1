using System;

namespace PirateKings.Game.AutoSpin
{
    // Holding the pirate button ignites auto-spin, which then spins on its own until stopped. The
    // settings are the login answer's.
    public class AutoSpinController : IAutoSpinController
    {
        public bool IsAutoSpinActive => Variables.auto_spin_enabled;
        public bool IsAutoSpinRunning { get; private set; }
        public bool IsMinIslandLevelAchieved => JellyServiceLocator.CkmClient.LatestPlayerIslandImage.Level >= Variables.auto_spin_min_island_level;
        public bool IsZeroSpinContinue => Variables.auto_spin_zero_spin_continue;
        public bool IsShowTutorialPopupFlag => Variables.auto_spin_show_tutorial_popup;
        public bool HasShownTutorialPopup { get; set; }
        public float PreIgnitionTimeSecs => Variables.auto_spin_pre_ignition_time_secs;
        public float IgnitionTimeSecs => Variables.auto_spin_ignition_time_secs;
        public float FullIgnitionTimeSecs => Variables.auto_spin_full_ignition_time_secs;
        public int TotalAutoSpinUsed { get; set; }

        private static ClientABVariables Variables => LoginResponseContainer.LoginResponse.Variables;

        public void StartAutoSpin()
        {
            IsAutoSpinRunning = true;
        }

        public void StopAutoSpin(bool isStoppedByUser)
        {
            IsAutoSpinRunning = false;
        }

        // Once shown, the popup only opens again when forced; onClose runs when it is closed, or at
        // once when it does not open.
        public void ShowAutoSpinTutorialPopup(bool forceShow, Action onClose)
        {
            if (HasShownTutorialPopup && !forceShow)
            {
                onClose();
                return;
            }

            JellySingletonHolder<AutoSpinTutorialPopup, AutoSpinTutorialPopup>.Instance.Show(onClose);
        }
    }
}
