using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Tournaments;

namespace Web_Service.ServerObjects.DataObjects
{
    public class TournamentAction
    {
        public TournamentActionType ActionType { get; set; }

        // The points and descriptions of the action's two outcomes: [0] the lesser (for an attack:
        // blocked by a shield), [1] the full one (an attack that damages).
        public List<ActionInfo> ActionInfo { get; set; }
    }
}
