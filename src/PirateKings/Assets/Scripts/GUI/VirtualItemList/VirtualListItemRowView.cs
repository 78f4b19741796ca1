using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.VirtualItemList
{
    /// <summary>
    /// A row of a VirtualItemList; it hands its item to the item view it holds.
    /// </summary>
    public class VirtualListItemRowView<T> : MonoBehaviour
    {
        public void Refresh(T data)
        {
            GetComponentInChildren<VirtualListItemView<T>>(true).Refresh(data);
        }
    }
}
