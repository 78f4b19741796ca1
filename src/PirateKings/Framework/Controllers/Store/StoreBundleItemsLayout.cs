/*
 * Fills the inspector-assigned amount texts from a bundle's items in order, showing one text per
 * item and hiding the rest; HideAllItems hides every text.
 */
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Framework.Helpers;
using PirateKings.Framework.DataTypes.Store;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Controllers.Store
{
    /// <summary>
    /// The slots of a bought bundle's items for one item count; each slot shows its item's amount.
    /// </summary>
    public class StoreBundleItemsLayout : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI[] _itemAmountTexts;

        public void ConfigureLayout(IList<BundleItem> items)
        {
            // Loops over the slots, not the items: with 3 slots and 2 items, slots 0 and 1 show
            // amounts and slot 2 hides, and items past the last slot are never shown.
            for (int i = 0; i < _itemAmountTexts.Length; i++)
            {
                bool hasItem = i < items.Count;
                _itemAmountTexts[i].gameObject.SetActive(hasItem);

                if (hasItem)
                {
                    // e.g. 25000 -> 250 tenths -> "25K".
                    _itemAmountTexts[i].text = CashAmountFormatHelper.GetStringForAmountKM(items[i].Amount);
                }
            }
        }

        public void HideAllItems()
        {
            foreach (TextMeshProUGUI itemAmountText in _itemAmountTexts)
            {
                itemAmountText.gameObject.SetActive(false);
            }
        }
    }
}
