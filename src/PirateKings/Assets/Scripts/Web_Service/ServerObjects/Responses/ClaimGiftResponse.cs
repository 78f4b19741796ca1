/*
 * Server response to a gift claim; it adds the claimed gift's id to ServerResponse.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class ClaimGiftResponse : ServerResponse
    {
        public string GiftId { get; set; }
    }
}
