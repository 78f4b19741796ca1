/*
 * Identifies a gift's sender by player id only.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public class GiftSenderData
    {
        public string PlayerId { get; set; }
    }
}
