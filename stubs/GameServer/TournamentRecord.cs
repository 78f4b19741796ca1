// Stand-in for the game's server: one tournament, its players' scores and its prize tiers.
using System;
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Tournaments;
using Web_Service.ServerObjects.DataObjects;

namespace GameServerStandIn
{
    public class TournamentRecord
    {
        public string Id = "tournament-1";
        public string LeaderboardId = "leaderboard-1";
        public int MinScoreForEntry = 10;
        // In engine time (UnityEngine.Time.time): the tournament runs until then.
        public float EndTime = 3600f;
        public bool Claimed;
        // ActionInfo[0]: the points of an attack a shield blocks, [1]: of one that damages.
        public List<TournamentAction> Actions = new List<TournamentAction>
        {
            new TournamentAction
            {
                ActionType = TournamentActionType.Attack,
                ActionInfo = new List<ActionInfo>
                {
                    new ActionInfo { Amount = 5, Description = "Attack a shielded island" },
                    new ActionInfo { Amount = 10, Description = "Damage a building" },
                }
            }
        };
        // Score per player secret key; the player joins with 0.
        public Dictionary<string, long> Scores = new Dictionary<string, long>
        {
            { "key-blackbeard", 120 },
            { "key-calico", 80 },
            { "key-anne", 45 },
            { "key-mary", 15 },
            { "key-jack", 0 },
        };
        public List<TournamentLeaderboardPositionPrize> PrizeTiers = new List<TournamentLeaderboardPositionPrize>
        {
            Tier("Gold", TournamentLeaderboardPositionOperator.Equal, 1, 0, Gift(GiftValuableType.Cash, 1000000), Gift(GiftValuableType.Spins, 100)),
            Tier("Silver", TournamentLeaderboardPositionOperator.Between, 2, 3, Gift(GiftValuableType.Cash, 500000), Gift(GiftValuableType.Shield, 1)),
            Tier("Bronze", TournamentLeaderboardPositionOperator.Between, 4, 10, Gift(GiftValuableType.Spins, 25), Gift(GiftValuableType.SlotCoin, 2)),
            // The cutoff: no prizes below the line.
            new TournamentLeaderboardPositionPrize { Name = string.Empty, PositionOperator = TournamentLeaderboardPositionOperator.GreaterThanOrEqual, PositionOperatorValue1 = 11 },
        };

        public long RemainingSeconds
        {
            get { return (long)Math.Max(0, Math.Ceiling(EndTime - UnityEngine.Time.time)); }
        }

        private static TournamentLeaderboardPositionPrize Tier(string name, TournamentLeaderboardPositionOperator op, int value1, int value2, params TournamentValuableGift[] gifts)
        {
            return new TournamentLeaderboardPositionPrize { Name = name, PositionOperator = op, PositionOperatorValue1 = value1, PositionOperatorValue2 = value2, GiftValuablesAmount = new List<TournamentValuableGift>(gifts) };
        }

        private static TournamentValuableGift Gift(GiftValuableType valuable, int amount)
        {
            return new TournamentValuableGift { Valuable = valuable, Amount = amount };
        }
    }
}
