/*
 * Routes each tournament effect request to one of two effect controllers assigned in the scene and
 * returns that controller's promise to the caller.
 */
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Framework.Views.Tournaments;
using RSG;
using UnityEngine;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// Scene object that plays the tournament effects; each promise resolves when its animation
    /// reaches its end state.
    /// </summary>
    public class TournamentsFxManager : MonoBehaviour, ITournamentsFxManager
    {
        /// <summary>
        /// Both controllers must be assigned in the Inspector; if one is left empty, calling its
        /// effect throws.
        /// </summary>
        [SerializeField]
        private UpdateTournamentCounterFxController _updateTournamentCounterFx;

        [SerializeField]
        private ClaimTournamentGiftsFxController _claimTournamentGiftsFx;

        public IPromise PlayTournamentSkullToPointerEffect(int points)
        {
            // Each call gives the controller its own new Promise, not a shared one.
            return _updateTournamentCounterFx.TournamentSkullToPointerEffect(points, new Promise());
        }

        public IPromise PlayClaimTournamentPrizeEffect(List<TournamentValuableGift> gifts)
        {
            return _claimTournamentGiftsFx.PlayClaimTournamentPrizeEffect(gifts);
        }
    }
}
