/*
 * Contract for the tournament effects for points and prize claims, each returning an RSG promise
 * that callers can chain on.
 */
using System.Collections.Generic;
using RSG;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Services
{
    public interface ITournamentsFxManager
    {
        IPromise PlayTournamentSkullToPointerEffect(int points);

        IPromise PlayClaimTournamentPrizeEffect(List<TournamentValuableGift> gifts);
    }
}
