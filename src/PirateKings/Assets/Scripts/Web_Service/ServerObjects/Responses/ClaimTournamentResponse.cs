/*
 * Server response to a tournament claim, with nothing beyond the ServerResponse base.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class ClaimTournamentResponse : ServerResponse
    {
    }
}
