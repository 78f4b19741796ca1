using System.Collections.Generic;
using Web_Service.ServerObjects.DataObjects;

public class GetGiftDataResponse : ServerResponse
{
    // The player's unclaimed gifts.
    public List<GiftData> Gifts { get; set; }
}
