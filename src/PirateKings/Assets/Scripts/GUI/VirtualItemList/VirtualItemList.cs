using System.Collections.Generic;
using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.VirtualItemList
{
    /// <summary>
    /// A scrolling list that shows one row, made from its row prefab, per item.
    /// </summary>
    public class VirtualItemList<T> : MonoBehaviour
    {
        [SerializeField]
        private VirtualListItemRowView<T> _rowPrefab;

        [SerializeField]
        private Transform _content;

        private readonly List<VirtualListItemRowView<T>> _rows = new List<VirtualListItemRowView<T>>();

        /// <summary>
        /// Index of the item the list was last scrolled to.
        /// </summary>
        public int ScrollIndex { get; private set; }

        public void Init(List<T> items)
        {
            foreach (VirtualListItemRowView<T> row in _rows)
            {
                Destroy(row.gameObject);
            }
            _rows.Clear();

            foreach (T item in items)
            {
                VirtualListItemRowView<T> row = Instantiate(_rowPrefab, _content);
                row.gameObject.SetActive(true);
                row.Refresh(item);
                _rows.Add(row);
            }
        }

        public void ScrollToPosition(int index)
        {
            ScrollIndex = index;
        }
    }
}
