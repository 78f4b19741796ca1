/*
 * Server response listing tournaments; after a valid answer TournamentsService takes this list as
 * its own.
 */
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Tournaments;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class GetTournamentsResponse : ServerResponse
    {
        public List<Tournament> Tournaments { get; set; }
    }
}
