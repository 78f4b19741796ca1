/*
 * Adds gift calls to the client: fetch gift data, and claim a gift by id. Each answers through its
 * callback via Send.
 */
using System;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;

public partial class CKMClient
{
    public void GetGiftData(Action<GetGiftDataResponse> callback)
    {
        Send(server => server.GetGiftData(), callback);
    }

    public void ClaimGift(string giftId, Action<ClaimGiftResponse> callback)
    {
        Send(server => server.ClaimGift(giftId), callback);
    }
}
