/*
 * Virtual item list holding TournamentViewData rows, with no added behaviour.
 */
using PirateKings.Assets.Scripts.GUI.VirtualItemList;

namespace PirateKings.Framework.Views
{
    public class TournamentListView : VirtualItemList<TournamentViewData>
    {
    }
}
