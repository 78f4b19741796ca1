using System;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.GUI.VirtualItemList;

namespace PirateKings.GUI.SendShield
{
    /// <summary>
    /// The friends the shield can be sent to, a row each; tapping a row selects that friend. The
    /// selection stays while the list is filtered.
    /// </summary>
    public class SendShieldFriendsList : VirtualItemList<ShieldGiftFriend>
    {
        public ShieldGiftFriend SelectedFriend { get; private set; }

        public event Action SelectionChanged;

        public void Select(ShieldGiftFriend friend)
        {
            SelectedFriend = friend;
            SelectionChanged.SafeInvoke();
        }
    }
}
