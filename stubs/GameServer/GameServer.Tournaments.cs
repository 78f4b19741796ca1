// Stand-in for the game's server: the tournament the player is in (null: none). Attacks earn
// points in it while it runs, its leaderboard ranks the scores beside the prize tiers, and once it
// has ended the player claims the prize of his tier once, into his gifts.
using System.Collections.Generic;
using System.Linq;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.DataTypes.Tournaments;
using Web_Service.ServerObjects.DataObjects;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        public TournamentRecord Tournament = new TournamentRecord();

        private long PlayerScore
        {
            get
            {
                long score;
                Tournament.Scores.TryGetValue(Player.SecretKey, out score);
                return score;
            }
        }

        public GetTournamentsResponse GetTournaments()
        {
            Received("GetTournaments");
            var tournaments = new List<Tournament>();
            if (Tournament != null && !Tournament.Claimed)
            {
                long remainingSeconds = Tournament.RemainingSeconds;
                tournaments.Add(new Tournament
                {
                    Id = Tournament.Id,
                    LeaderboardId = Tournament.LeaderboardId,
                    CurrentPlayerScore = PlayerScore,
                    RemainingSeconds = remainingSeconds,
                    State = remainingSeconds > 0 ? TournamentStateType.Running : TournamentStateType.FinishedNotClaimed,
                    MinScoreForEntry = Tournament.MinScoreForEntry,
                    Actions = Tournament.Actions.AsReadOnly(),
                });
            }

            return Answer(new GetTournamentsResponse { Tournaments = tournaments });
        }

        public TournamentLeaderboardResponse GetTournamentLeaderboard(string tournamentId)
        {
            Received("GetTournamentLeaderboard", tournamentId);
            if (Tournament == null || Tournament.Id != tournamentId)
            {
                return Refuse<TournamentLeaderboardResponse>(ErrorCodeType.InvalidRequest);
            }

            List<TournamentLeaderboardPosition> positions = Positions();
            var response = new TournamentLeaderboardResponse
            {
                Leaderboard = new TournamentLeaderboard { Positions = positions, LeaderBoardPositionPrize = Tournament.PrizeTiers },
                RemaningTimeInSec = Tournament.RemainingSeconds,
            };
            if (response.RemaningTimeInSec == 0)
            {
                response.GiftInformation = new TournamentGiftInformation { EndedTournamentPrize = PlayerPrize(positions) };
            }

            return Answer(response);
        }

        public ClaimTournamentResponse ClaimTournament(string tournamentId)
        {
            Received("ClaimTournament", tournamentId);
            if (Tournament == null || Tournament.Id != tournamentId || Tournament.RemainingSeconds > 0 || Tournament.Claimed)
            {
                return Refuse<ClaimTournamentResponse>(ErrorCodeType.InvalidRequest);
            }

            // The prize arrives in the gift box, as one tournament gift.
            Tournament.Claimed = true;
            List<TournamentValuableGift> prize = PlayerPrize(Positions());
            if (prize.Count > 0)
            {
                Gifts.Add(new GiftData
                {
                    GiftId = Tournament.Id + "-prize",
                    From = new GiftSenderData(),
                    Source = GiftData.SourceType.Tournament,
                    Valuables = prize.Select(gift => new GiftValuableAmountData { Valuable = gift.Valuable, Amount = gift.Amount }).ToList(),
                });
            }

            return Answer(new ClaimTournamentResponse());
        }

        // Hooked into the attack answer: an attack in a running tournament earns the points of its
        // outcome, reported in the answer's player state.
        private AttackResponse AddTournamentPoints(AttackResponse response)
        {
            TournamentAction attack = Tournament == null || Tournament.RemainingSeconds == 0 ? null : Tournament.Actions.Find(a => a.ActionType == TournamentActionType.Attack);
            if (attack == null)
            {
                return response;
            }

            bool blocked = response.Result == AttackResult.Shield;
            int points = attack.ActionInfo[blocked ? 0 : 1].Amount;
            Tournament.Scores[Player.SecretKey] = PlayerScore + points;
            response.PlayerState.TournamentsData = new[]
            {
                new TournamentUpdateData
                {
                    TournamentId = Tournament.Id,
                    DetailedAction = blocked ? TournamentActionDetalied.AttackShield : TournamentActionDetalied.AttackDamage,
                    EarnedPoints = points,
                }
            };
            return response;
        }

        // Best score first.
        private List<TournamentLeaderboardPosition> Positions()
        {
            return Others.Append(Player)
                .Where(a => Tournament.Scores.ContainsKey(a.SecretKey))
                .OrderByDescending(a => Tournament.Scores[a.SecretKey])
                .Select(a => new TournamentLeaderboardPosition
                {
                    PlayerId = a.SecretKey,
                    PlayerName = a.Name,
                    Score = Tournament.Scores[a.SecretKey],
                    FBID = a.FBID == 0 ? null : a.FBID.ToString(),
                    Avatar = a.Avatar,
                })
                .ToList();
        }

        // The gifts of the first tier holding the player's rank; none below the entry score.
        private List<TournamentValuableGift> PlayerPrize(List<TournamentLeaderboardPosition> positions)
        {
            int rank = positions.FindIndex(p => p.PlayerId == Player.SecretKey) + 1;
            TournamentLeaderboardPositionPrize tier = PlayerScore < Tournament.MinScoreForEntry ? null : Tournament.PrizeTiers.FirstOrDefault(t => IsInTier(rank, t));
            return tier == null || tier.GiftValuablesAmount == null ? new List<TournamentValuableGift>() : tier.GiftValuablesAmount;
        }

        private static bool IsInTier(int rank, TournamentLeaderboardPositionPrize tier)
        {
            switch (tier.PositionOperator)
            {
                case TournamentLeaderboardPositionOperator.Between:
                    return rank >= tier.PositionOperatorValue1 && rank <= tier.PositionOperatorValue2;
                case TournamentLeaderboardPositionOperator.Equal:
                    return rank == tier.PositionOperatorValue1;
                case TournamentLeaderboardPositionOperator.GreaterThanOrEqual:
                    return rank >= tier.PositionOperatorValue1;
                default:
                    return rank <= tier.PositionOperatorValue1;
            }
        }
    }
}
