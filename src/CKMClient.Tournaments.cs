/*
 * Adds tournament calls to the client: list tournaments, fetch one tournament's leaderboard, and
 * claim a tournament. Each wraps one server call in Send and returns the typed answer through the
 * callback.
 */
using System;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;

public partial class CKMClient
{
    public void GetTournaments(Action<GetTournamentsResponse> callback)
    {
        Send(server => server.GetTournaments(), callback);
    }

    public void GetTournamentLeaderboard(string tournamentId, Action<TournamentLeaderboardResponse> callback)
    {
        Send(server => server.GetTournamentLeaderboard(tournamentId), callback);
    }

    public void ClaimTournament(string tournamentId, Action<ClaimTournamentResponse> callback)
    {
        Send(server => server.ClaimTournament(tournamentId), callback);
    }
}
