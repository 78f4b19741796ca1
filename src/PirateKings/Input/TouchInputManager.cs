using UnityEngine;

namespace PirateKings.Input
{
    // Scene object that hands a touch to the world object under it: the main camera's ray from the
    // touch hits a collider, whose ITouchable gets OnTouch while the input mode lets world touches
    // through and, with modal objects set, only when it is one of them (or a child of one when the
    // modal includes children).
    public class TouchInputManager : MonoBehaviour
    {
        private void Update()
        {
            RaycastHit hit;
            if (!UnityEngine.Input.GetMouseButtonDown(0) || !Physics.Raycast(Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition), out hit))
            {
                return;
            }

            ITouchable touchable = hit.collider.GetComponent<ITouchable>();
            if (touchable != null && IsTouchable(hit.collider.transform))
            {
                touchable.OnTouch();
            }
        }

        private static bool IsTouchable(Transform target)
        {
            ILegacyInputManager inputManager = JellyServiceLocator.InputManager;
            if (inputManager.CurrentInputMode != InputMode.All && inputManager.CurrentInputMode != InputMode.GameWorldOnly)
            {
                return false;
            }

            if (inputManager.ModalObjects.Count == 0)
            {
                return true;
            }

            for (Transform modal = target; modal != null; modal = inputManager.ModalIncludesChildren ? modal.parent : null)
            {
                if (inputManager.ModalObjects.Contains(modal.gameObject))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
