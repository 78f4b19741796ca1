/*
 * Declares lookup of one gift's data by id, with success reported as a bool.
 */
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Managers.Gifting
{
    public interface IGiftingManager
    {
        bool TryGetGiftData(string giftId, out GiftData giftData);
    }
}
