using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.VirtualItemList
{
    /// <summary>
    /// Shows one item of a VirtualItemList; subclasses draw Data in Refresh.
    /// </summary>
    public class VirtualListItemView<T> : MonoBehaviour
    {
        protected T Data { get; private set; }

        public virtual void Refresh(T data)
        {
            Data = data;
        }
    }
}
