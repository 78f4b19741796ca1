using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PirateKings.Input
{
    // The latest active lock sets the input mode, a priority lock over any taken after it; with no
    // lock all input goes through. Modal objects are the only ones that take touches while set.
    public class LegacyInputManager : ILegacyInputManager
    {
        private readonly List<InputLockObject> _locks = new List<InputLockObject>();

        public List<GameObject> ModalObjects { get; } = new List<GameObject>();
        public bool ModalIncludesChildren { get; private set; }

        public InputMode CurrentInputMode
        {
            get
            {
                var current = _locks.LastOrDefault(lockObject => lockObject.Request.IsPriority) ?? _locks.LastOrDefault();
                return current == null ? InputMode.All : current.Request.InputMode;
            }
        }

        public InputLockObject LockInput(InputLockRequest request)
        {
            var lockObject = new InputLockObject(request);
            _locks.Add(lockObject);
            return lockObject;
        }

        public void UnlockInput(InputLockObject lockObject)
        {
            _locks.Remove(lockObject);
        }

        public void SetModal(params GameObject[] objects)
        {
            SetModal(false, objects);
        }

        public void SetModal(bool includeChildren, params GameObject[] objects)
        {
            ModalObjects.Clear();
            ModalObjects.AddRange(objects);
            ModalIncludesChildren = includeChildren;
        }

        public void ClearModal()
        {
            ModalObjects.Clear();
        }
    }
}
