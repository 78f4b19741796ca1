/*
 * Keeps the tournament list in memory and serves it through RSG promises. Initialize subscribes to
 * player-state changes and the skull signal, then asks the server for tournaments. Only after a
 * valid answer does it record each tournament's end moment and raise Initialized. Every lookup
 * goes through ToPromise, which refreshes the time left and the state before resolving. Claim and
 * EraseTournament build on GetTournament, so an unknown id rejects and no change is made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Signals.Tournaments;
using RSG;
using UnityEngine;

namespace PirateKings.Framework.Services
{
    // The player's tournaments, fetched from the server after login. Actions answered with
    // tournament points add them to the score; they stay unconsumed until the skull effect reaches
    // the counter. The remaining time counts down from the end moment learned then; a running
    // tournament whose end has passed is finished, not claimed.
    public class TournamentsService : ITournamentsService
    {
        /// <summary>
        /// Replaced wholesale by the server's list; until then it is empty, so every lookup
        /// rejects.
        /// </summary>
        private List<Tournament> _tournaments = new List<Tournament>();
        /// <summary>
        /// End moments on Unity's Time.time clock, keyed by the Tournament object itself.
        /// </summary>
        private readonly Dictionary<Tournament, float> _endTimes = new Dictionary<Tournament, float>();

        public bool IsInitialized { get; private set; }

        public event Action Initialized;

        // Called by the game context once logged in.
        public void Initialize()
        {
            CKMClient ckmClient = JellyServiceLocator.CkmClient;
            // Removing before adding means repeated Initialize calls leave one handler, not
            // several.
            ckmClient.OnPlayerStateChanged -= OnPlayerStateChanged;
            ckmClient.OnPlayerStateChanged += OnPlayerStateChanged;
            SkullReachedCounterSignal skullReachedCounterSignal = JellyServiceLocator.GetSignal<SkullReachedCounterSignal>();
            // Same remove-then-add rule for the signal listener.
            skullReachedCounterSignal.RemoveListener(OnSkullReachedCounter);
            skullReachedCounterSignal.AddListener(OnSkullReachedCounter);

            ckmClient.GetTournaments(response =>
            {
                // On an invalid answer the list stays empty, IsInitialized stays false and
                // Initialized is not raised.
                if (!response.IsValid)
                {
                    return;
                }

                _tournaments = response.Tournaments;
                // e.g. at Time.time 120 with 3600 s left, the end moment is 3720.
                _tournaments.ForEach(t => _endTimes[t] = Time.time + t.RemainingSeconds);
                IsInitialized = true;
                // Raised after the list and end times are set, so handlers can look tournaments up
                // straight away.
                Initialized.SafeInvoke();
            });
        }

        public IPromise<Tournament> GetFirstTournament()
        {
            // An empty list gives null here, which ToPromise turns into a rejection.
            return ToPromise(_tournaments.FirstOrDefault());
        }

        public IPromise<Tournament> GetTournament(string tournamentId)
        {
            return ToPromise(_tournaments.Find(t => t.Id == tournamentId));
        }

        public IPromise<TournamentLeaderboardResponse> GetTournamentLeaderboard(string tournamentId)
        {
            var promise = new Promise<TournamentLeaderboardResponse>();
            // The promise settles only when the server callback runs; a valid response resolves it
            // and anything else rejects it with the tournament id.
            JellyServiceLocator.CkmClient.GetTournamentLeaderboard(tournamentId, response =>
            {
                if (response.IsValid)
                {
                    promise.Resolve(response);
                }
                else
                {
                    promise.Reject(new Exception("Failed to get the leaderboard of tournament " + tournamentId));
                }
            });
            return promise;
        }

        public IPromise Claim(string tournamentId)
        {
            // Changes only the local state; for an unknown id the promise stays rejected and the
            // lambda never runs.
            return GetTournament(tournamentId).Then(t => { t.State = TournamentStateType.Claimed; });
        }

        public IPromise EraseTournament(string tournamentId)
        {
            // Removes only from the list; the end-time entry stays.
            return GetTournament(tournamentId).Then(t => { _tournaments.Remove(t); });
        }

        private IPromise<Tournament> ToPromise(Tournament tournament)
        {
            if (tournament != null)
            {
                // Rounds up, then clamps: with end 3720 and Time.time 3719.4, 0.6 s left shows as
                // 1, and past the end it shows 0.
                tournament.RemainingSeconds = (long)Math.Max(0, Math.Ceiling(_endTimes[tournament] - Time.time));
                // Only Running becomes FinishedNotClaimed; a Claimed tournament stays Claimed at
                // 0.
                if (tournament.RemainingSeconds == 0 && tournament.State == TournamentStateType.Running)
                {
                    tournament.State = TournamentStateType.FinishedNotClaimed;
                }
            }

            return tournament != null
                ? Promise<Tournament>.Resolved(tournament)
                : Promise<Tournament>.Rejected(new Exception("Tournament not found"));
        }

        private void OnPlayerStateChanged(Player player)
        {
            // Player states without tournament data change nothing.
            if (player.TournamentsData == null)
            {
                return;
            }

            foreach (TournamentUpdateData update in player.TournamentsData)
            {
                // Updates for ids not in the list are dropped.
                Tournament tournament = _tournaments.Find(t => t.Id == update.TournamentId);
                if (tournament != null)
                {
                    // e.g. a score of 40 with 15 earned becomes 55, and unconsumed points go from
                    // 0 to 15.
                    tournament.CurrentPlayerScore += update.EarnedPoints;
                    tournament.UnconsumedPointsAmount += update.EarnedPoints;
                }
            }
        }

        private void OnSkullReachedCounter()
        {
            // Clears unconsumed points on every tournament at once, whichever tournament earned
            // them.
            foreach (Tournament tournament in _tournaments)
            {
                tournament.UnconsumedPointsAmount = 0;
            }
        }
    }
}
