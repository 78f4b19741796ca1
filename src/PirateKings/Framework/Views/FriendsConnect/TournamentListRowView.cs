/*
 * List row type that binds the virtual list row view to TournamentViewData.
 */
using PirateKings.Assets.Scripts.GUI.VirtualItemList;
using PirateKings.Framework.Views;

namespace PirateKings.Framework.Views.FriendsConnect
{
    public class TournamentListRowView : VirtualListItemRowView<TournamentViewData>
    {
    }
}
