/*
 * Declares input locking, in which LockInput returns the InputLockObject that UnlockInput later
 * takes back. It also declares a modal set of objects, which may include their children and which
 * ClearModal empties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PirateKings.Input
{
    public interface ILegacyInputManager
    {
        InputMode CurrentInputMode { get; }
        List<GameObject> ModalObjects { get; }
        bool ModalIncludesChildren { get; }
        InputLockObject LockInput(InputLockRequest request);
        void UnlockInput(InputLockObject lockObject);
        void SetModal(params GameObject[] objects);
        void SetModal(bool includeChildren, params GameObject[] objects);
        void ClearModal();
    }
}
