/*
 * Claims a tournament's prizes as a single promise chain: fetch the tournament, claim it on the
 * server through CkmClient, claim it in the tournament service, play the prize effect for the
 * gifts, and then erase the tournament locally. The tournament id and gift list come from the
 * signal parameter given to the constructor. When the chain completes, DoneSuccess dispatches the
 * return navigation signal and releases the command. Failures are logged and the command is
 * failed.
 */
using System;
using System.Collections.Generic;
using PirateKings;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Tournaments;
using RSG;
using Web_Service.ServerObjects.DataObjects;
using strange.extensions.command.impl;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;

namespace PirateKings.Assets.Scripts.Framework.Commands.Tournaments
{
    public class ClaimTournamentPrizesCommand : Command
    {
        [Inject]
        public ITournamentsFxManager TournamentFxManager { get; set; }

        [Inject]
        public ITournamentsService TournamentService { get; set; }

        [Inject]
        public CKMClient CkmClient { get; set; }

        [Inject]
        public TournamentClaimedReturnCrmNavSignal ReturnNavButtonSignal { get; set; }

        /// <summary>
        /// Set once by the constructor from the claim signal parameter.
        /// </summary>
        private readonly string _tournamentId;
        private readonly List<TournamentValuableGift> _giftsList;

        public ClaimTournamentPrizesCommand(ClaimTournamentGiftSignalParam claimParam)
        {
            _tournamentId = claimParam.TournamentId;
            _giftsList = claimParam.GiftsList;
        }
        
        public override void Execute()
        {
            // Retain keeps the command alive while the asynchronous chain runs.
            Retain();

            // Each Catch handler calls Fail and passes the rejection on. That means no later Then
            // step runs after a failure.
            TournamentService.GetTournament(_tournamentId)
                .Catch(e =>
                {
                    // Handles a failure to fetch the tournament by logging it as an error and
                    // failing the command.
                    Debugger.Log(e.Message, Debugger.LogLevelType.Error);
                    Fail();
                })
                .Then(t => ClaimTournamentRequest(_tournamentId))
                .Catch(e =>
                {
                    // Handles a rejection of the server claim request, for example a null or
                    // invalid response from ClaimTournamentRequest.
                    Debugger.Log(e.Message, Debugger.LogLevelType.Error);
                    Fail();
                })
                .Then(() => TournamentService.Claim(_tournamentId))
                .Catch(e => DoneFail(e, "Can't claim tournament"))
                .Then(() => TournamentFxManager.PlayClaimTournamentPrizeEffect(_giftsList))
                .Catch(e => DoneFail(e, "Claim effect playback error"))
                .Then(() => TournamentService.EraseTournament(_tournamentId))
                .Catch(e => DoneFail(e, "Cant erase tournament"))
                .Done(DoneSuccess);
        }
                
        /// <summary>
        /// Shared failure handler for the later steps. It logs to Crashlytics under the
        /// TournamentService type, with the step's message and the exception message, and then
        /// fails the command.
        /// </summary>
        private void DoneFail(Exception e, string logMessage)
        {
            CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.TournamentService, logMessage, e.Message);
            Fail();
        }

        private void DoneSuccess()
        {
            // The navigation signal is dispatched before Release.
            ReturnNavButtonSignal.Dispatch();
            Release();
        }

        /// <summary>
        /// Wraps the callback-based CkmClient.ClaimTournament in a promise. A null response or one
        /// with IsValid false rejects it; any other response resolves it with no value.
        /// </summary>
        private IPromise ClaimTournamentRequest(string tournamentId)
        {
            var promise = new Promise();

            CkmClient.ClaimTournament(tournamentId, r =>
            {
                if (r == null || !r.IsValid)
                {
                    promise.Reject(new Exception("Failed to claim tournament prize on server. "));
                    // This return keeps Resolve from also running on a promise that was just
                    // rejected.
                    return;
                }

                promise.Resolve();
            });

            return promise;
        }
    }
}
