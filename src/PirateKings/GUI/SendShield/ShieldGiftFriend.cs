using System;
using System.Collections.Generic;

namespace PirateKings.GUI.SendShield
{
    /// <summary>
    /// A friend who can be sent the fourth shield.
    /// </summary>
    public class ShieldGiftFriend
    {
        public ShieldGiftFriend(string name, string facebookId)
        {
            Name = name;
            FacebookId = facebookId;
        }

        public string Name { get; private set; }
        public string FacebookId { get; private set; }

        /// <summary>
        /// True when the name contains the text, ignoring case.
        /// </summary>
        public bool IncludedInFilter(string filterText)
        {
            return Name.IndexOf(filterText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Orders friends by name, ignoring case.
        /// </summary>
        public class ShieldGiftFriendComparer : IComparer<ShieldGiftFriend>
        {
            public int Compare(ShieldGiftFriend x, ShieldGiftFriend y)
            {
                return string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
