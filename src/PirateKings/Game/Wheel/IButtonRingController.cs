/*
 * Declares control of a ring of buttons: the current spin cost and type, write-only input and
 * tutorial switches, feature locking, icon setup and an unlock animation run as a coroutine.
 */
using System;
using System.Collections;

namespace PirateKings.Game.Wheel
{
    public interface IButtonRingController
    {
        event Action BeforeRingRotate;
        int CurrentSpinCost { get; }
        SpinType CurrentSpinType { get; }
        bool IsDragable { set; }
        bool IsClickable { set; }
        bool IsInTutorialMode { set; }
        void SetFeatureLocked();
        void SetFeatureUnlocked();
        void InitalizeButtonIcons();
        IEnumerator PlayUnlockRingAnimation();
    }
}
