using UnityEngine;

namespace PirateKings.GUI.Popups.Base
{
    /// <summary>
    /// A popup object that sets itself up from the data it is shown with and is destroyed on close.
    /// </summary>
    public abstract class AbstractPopup : MonoBehaviour
    {
        public abstract void Show(object data);

        public void Close()
        {
            Destroy(gameObject);
        }
    }
}
