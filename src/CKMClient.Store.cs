using System;
using PirateKings.InAppPurchase;

public partial class CKMClient
{
    // Has the server grant a purchase the app store was paid for.
    public void GrantPurchase(string productId, Action<InAppPurchaseResponse> callback)
    {
        Send(server => server.GrantPurchase(productId), callback);
    }
}
