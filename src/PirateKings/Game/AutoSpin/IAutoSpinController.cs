/*
 * Contract for auto-spin: state flags, a tutorial-popup flag, pre-ignition, ignition and full
 * ignition times in seconds, a usage counter, and calls to start, stop and show the tutorial
 * popup.
 */
using System;

namespace PirateKings.Game.AutoSpin
{
    public interface IAutoSpinController
    {
        bool IsAutoSpinActive { get; }
        bool IsAutoSpinRunning { get; }
        bool IsMinIslandLevelAchieved { get; }
        bool IsZeroSpinContinue { get; }
        bool IsShowTutorialPopupFlag { get; }
        bool HasShownTutorialPopup { get; set; }
        float PreIgnitionTimeSecs { get; }
        float IgnitionTimeSecs { get; }
        float FullIgnitionTimeSecs { get; }
        int TotalAutoSpinUsed { get; set; }
        void StartAutoSpin();
        void StopAutoSpin(bool isStoppedByUser);
        void ShowAutoSpinTutorialPopup(bool forceShow, Action onClose);
    }
}
