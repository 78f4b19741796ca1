using System;
using System.Collections;
using GameServerStandIn;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;

// The game's only gateway to its server. Each call sends one request and delivers the answer on a
// later frame, as the network does: the player state it carries is applied first, then
// OnPlayerStateChanged is raised, then the callback runs.
public partial class CKMClient
{
    public Player LatestPlayerImage { get; private set; }
    public IslandData LatestPlayerIslandImage { get; private set; }

    public event Action<Player> OnPlayerStateChanged;

    public void Login(Action<LoginResponse> callback)
    {
        Send(server => server.Login(), callback);
    }

    public void SpinWheel(SpinType spinType, int cheat, Action<SpinWheelResponse> callback)
    {
        Send(server => server.SpinWheel(spinType, cheat), callback);
    }

    public void AttackRandom(IslandItemType target, Action<AttackResponse> callback)
    {
        Send(server => server.AttackRandom(target), callback);
    }

    public void AttackFriend(string friendSecretKey, IslandItemType target, Action<AttackResponse> callback)
    {
        Send(server => server.AttackFriend(friendSecretKey, target), callback);
    }

    public void AttackRevenge(int revengeIndex, IslandItemType target, Action<AttackResponse> callback)
    {
        Send(server => server.AttackRevenge(revengeIndex, target), callback);
    }

    public void ClaimTutorial(Action<ClaimTutorialResponse> callback)
    {
        Send(server => server.ClaimTutorial(), callback);
    }

    public void EnterName(string name, Action<EnterNameResponse> callback)
    {
        Send(server => server.EnterName(name), callback);
    }

    public void SetPirateAvatar(string pirateAvatarId, Action<ServerResponse> callback)
    {
        Send(server => server.SetPirateAvatar(pirateAvatarId), callback);
    }

    public void SendFourthShield(string receiverFacebookId)
    {
        Send(server => server.SendFourthShield(receiverFacebookId), null);
    }

    public void ReportSpecialWheelTutorialEnd()
    {
        Send(server => server.ReportSpecialWheelTutorialEnd(), null);
    }

    public void ReportSalesShown(string saleType)
    {
        Send(server => server.ReportSalesShown(saleType), null);
    }

    // Shared by every request of every partial file: an unreachable server answers a connection
    // failure, which carries no state.
    private void Send<T>(Func<GameServer, T> request, Action<T> callback) where T : ServerResponse, new()
    {
        GameServer server = GameServer.Current;
        T response = server.ConnectionFailure ? new T { IsConnectionFailure = true } : request(server);
        JellyServiceLocator.CoroutineService.StartCoroutine(Deliver(response, callback));
    }

    private IEnumerator Deliver<T>(T response, Action<T> callback) where T : ServerResponse
    {
        yield return null;

        if (response.PlayerState != null)
        {
            LatestPlayerImage = response.PlayerState;
            LatestPlayerIslandImage = response.PlayerIsland;
            OnPlayerStateChanged.SafeInvoke(response.PlayerState);
        }

        callback.SafeInvoke(response);
    }
}
