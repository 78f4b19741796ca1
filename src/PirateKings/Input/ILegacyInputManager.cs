using UnityEngine;

namespace PirateKings.Input
{
    public interface ILegacyInputManager
    {
        InputMode CurrentInputMode { get; }
        InputLockObject LockInput(InputLockRequest request);
        void UnlockInput(InputLockObject lockObject);
        void SetModal(params GameObject[] objects);
        void SetModal(bool includeChildren, params GameObject[] objects);
        void ClearModal();
    }
}
