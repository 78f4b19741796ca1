/*
 * GetGiftData asks JellyServiceLocator.CkmClient for the gifts and keeps the answer.
 * TryGetGiftData searches whatever answer was kept last.
 */
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Managers.Gifting
{
    // The player's gifts as last fetched from the server.
    public class GiftDataManager : IGiftingManager
    {
        public GetGiftDataResponse GetGiftDataResponse { get; private set; }

        public void GetGiftData()
        {
            JellyServiceLocator.CkmClient.GetGiftData(response =>
            {
                // An invalid answer leaves the earlier list in place. Before the first valid
                // answer, every lookup returns false.
                if (response.IsValid)
                {
                    GetGiftDataResponse = response;
                }
            });
        }

        public bool TryGetGiftData(string giftId, out GiftData giftData)
        {
            // List.Find returns the first gift whose id matches, so among duplicate ids the
            // earliest one wins.
            giftData = GetGiftDataResponse == null ? null : GetGiftDataResponse.Gifts.Find(g => g.GiftId == giftId);
            return giftData != null;
        }
    }
}
