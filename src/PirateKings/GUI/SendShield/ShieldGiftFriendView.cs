using PirateKings.Assets.Scripts.GUI.VirtualItemList;
using TMPro;
using UnityEngine;

namespace PirateKings.GUI.SendShield
{
    /// <summary>
    /// A friend's row in the send-shield list.
    /// </summary>
    public class ShieldGiftFriendView : VirtualListItemView<ShieldGiftFriend>
    {
        [SerializeField]
        private TextMeshProUGUI _nameText;

        public override void Refresh(ShieldGiftFriend data)
        {
            base.Refresh(data);
            _nameText.text = data.Name;
        }

        /// <summary>
        /// The row's button.
        /// </summary>
        public void OnClicked()
        {
            GetComponentInParent<SendShieldFriendsList>().Select(Data);
        }
    }
}
