/*
 * Contract for the client's tournament store: an initialization flag and event, lookups and
 * leaderboard fetches returned as RSG promises, and claiming or erasing by id. In
 * TournamentsService an unknown id gives a rejected promise rather than null.
 */
using System;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.DataTypes.Tournaments;
using RSG;

namespace PirateKings.Framework.Services
{
    public interface ITournamentsService
    {
        bool IsInitialized { get; }
        event Action Initialized;
        IPromise<Tournament> GetFirstTournament();
        IPromise<Tournament> GetTournament(string tournamentId);
        IPromise<TournamentLeaderboardResponse> GetTournamentLeaderboard(string tournamentId);
        IPromise Claim(string tournamentId);
        IPromise EraseTournament(string tournamentId);
    }
}
