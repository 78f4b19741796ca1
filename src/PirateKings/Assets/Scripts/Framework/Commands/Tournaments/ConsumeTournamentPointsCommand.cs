/*
 * Plays the flying skull effect for a tournament's unconsumed points and then signals that the
 * skulls reached the counter. The first tournament is taken from the service. If it cannot be
 * found, the command logs this and releases. If the tournament has no unconsumed points, the
 * command releases without playing anything. Otherwise the effect plays, and the signal is
 * dispatched when it completes.
 */
using System;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Tournaments;
using RSG;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.Tournaments
{
    public class ConsumeTournamentPointsCommand : Command
    {
        [Inject]
        public ITournamentsFxManager TournamentsFxManager { get; set; }

        [Inject]
        public ITournamentsService TournamentService { get; set; }

        [Inject]
        public SkullReachedCounterSignal SkullReachedCounterSignal { get; set; }

        public override void Execute()
        {
            // Retain keeps the command alive until one of the Release calls below.
            Retain();

            TournamentService.GetFirstTournament()
                .Catch(ConsumeTournamentPointsCanceledWithNoTournament)
                .Done(ConsumePointsIfNecessary);
        }

        private void ConsumeTournamentPointsCanceledWithNoTournament(Exception obj)
        {
            // A missing tournament is logged at Log level rather than as an error.
            Debugger.Log("Consume points: Can't find tournament", Debugger.LogLevelType.Log);
            Release();
        }

        private void ConsumePointsIfNecessary(Tournament t)
        {
            if (!t.HasUnconsumedPoints)
            {
                Release();
                return;
            }

            // UnconsumedPointsAmount is cast to int before it is handed to the effect.
            PlayFlyingSkullEffect((int)t.UnconsumedPointsAmount);
        }

        private void PlayFlyingSkullEffect(int receivedPoints)
        {
            TournamentsFxManager.PlayTournamentSkullToPointerEffect(receivedPoints)
                .Done(() =>
                {
                    // The signal fires only after the effect promise completes, and before the
                    // command releases.
                    SkullReachedCounterSignal.Dispatch();
                    Release();
                });
        }
    }
}
