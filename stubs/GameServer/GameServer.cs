// Stand-in for the game's server: keeps the world (the player, the other players and their
// islands, the wheel economy, the special wheels, the tutorials, the client variables), answers
// each request of the game's CKMClient from it, changes it as the request says and records every
// request it received.
using System;
using System.Collections.Generic;
using System.Linq;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Wheel;
using Web_Service.ServerObjects.Responses;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        private static readonly string[] BlockedWords = { "damn", "crap", "scum" };

        public static GameServer Current { get; private set; } = new GameServer();

        // While on, no request reaches the server: every answer is a connection failure.
        public bool ConnectionFailure;
        // The slot every spin lands on when >= 0; a cheat argument >= 0 wins over it.
        public int CheatSlot = -1;
        public Random Random = new Random(1);
        public readonly List<(string Name, object[] Args)> Requests = new List<(string Name, object[] Args)>();

        private static int _worlds;

        // Each world's player is new to the device: his key is one it has not saved anything for.
        public string LoginKey = "login-key-" + ++_worlds;
        public int Spins = 50;
        public int TotalSpins = 10;
        public int MaxShields = 3;
        public Account Player = new Account { Name = "Jack", Avatar = "1_common_pirate_avatar", SecretKey = "key-jack", Cash = 10000, Island = NewIsland(1) };
        public List<Account> Others = new List<Account>
        {
            new Account { Name = "Blackbeard", FBID = 1001, Avatar = "2_common_pirate_avatar", SecretKey = "key-blackbeard", Cash = 2000000, Island = NewIsland(2), IsFriend = true },
            new Account { Name = "Anne Bonny", FBID = 1002, Avatar = "1_common_pirate_avatar", SecretKey = "key-anne", Cash = 500000, Shields = 1, Island = NewIsland(1), IsFriend = true },
            new Account { Name = "Calico Jack", Avatar = "2_common_pirate_avatar", SecretKey = "key-calico", Cash = 5000000, Shields = 2, Island = NewIsland(3) },
            new Account { Name = "Mary Read", Avatar = "1_common_pirate_avatar", SecretKey = "key-mary", Cash = 150000, Island = NewIsland(1) },
        };
        // The players who attacked the player, for revenge.
        public List<Account> RevengeList = new List<Account>();
        public WheelEconomy Economy = new WheelEconomy
        {
            Slots = new[]
            {
                new WheelSegmentEconomy { EconomyType = WheelEconomyType.Cash, IconId = "cash", Amount = 50000 },
                new WheelSegmentEconomy { EconomyType = WheelEconomyType.Attack, IconId = "attack", Amount = 1, Text = "ATTACK" },
                new WheelSegmentEconomy { EconomyType = WheelEconomyType.Spins, IconId = "spins", Amount = 10 },
                new WheelSegmentEconomy { EconomyType = WheelEconomyType.Cash, IconId = "cash", Amount = 100000 },
                new WheelSegmentEconomy { EconomyType = WheelEconomyType.Shield, IconId = "shield", Amount = 1, Text = "SHIELD" },
                new WheelSegmentEconomy { EconomyType = WheelEconomyType.Cash, IconId = "cash", Amount = 25000 },
                new WheelSegmentEconomy { EconomyType = WheelEconomyType.Steal, IconId = "steal", Amount = 1, Text = "STEAL" },
                new WheelSegmentEconomy { EconomyType = WheelEconomyType.Cash, IconId = "cash", Amount = 250000 },
            }
        };
        // One spin type has one cost.
        public WheelsData WheelsData = new WheelsData
        {
            SpecialWheelsIslandlevel = 2,
            SpecialWheels = new[]
            {
                new SpecialWheels { SpinType = SpinType.Normal, SpinCost = 1 },
                new SpecialWheels { SpinType = SpinType.Attack, SpinCost = 3 },
                new SpecialWheels { SpinType = SpinType.Steal, SpinCost = 3 },
                new SpecialWheels { SpinType = SpinType.Shield, SpinCost = 2 },
                new SpecialWheels { SpinType = SpinType.Normal, SpinCost = 1 },
                new SpecialWheels { SpinType = SpinType.Attack, SpinCost = 3 },
                new SpecialWheels { SpinType = SpinType.Steal, SpinCost = 3 },
                new SpecialWheels { SpinType = SpinType.Shield, SpinCost = 2 },
            }
        };
        // Null once claimed.
        public WheelTutorial WheelTutorial = new WheelTutorial { WheelTutorialEndSpins = 25 };
        public ClientABVariables Variables = new ClientABVariables();
        // The attack spin no attack has used yet; login sends it again.
        public SpinWheelResponse StoredAttack;

        // Builds a fresh world and makes it the current one.
        public static GameServer Reset()
        {
            return Current = new GameServer();
        }

        public static IslandData NewIsland(int level)
        {
            return new IslandData
            {
                Level = level,
                Items = new Dictionary<IslandItemType, IslandItem>
                {
                    { IslandItemType.Ships, new IslandItem(false, 1) },
                    { IslandItemType.Animals, new IslandItem(false, 1) },
                }
            };
        }

        public LoginResponse Login()
        {
            Received("Login");
            return Answer(new LoginResponse
            {
                Key = LoginKey,
                PlayerMetaData = Simple(Player, SimplePlayer.SimplePlayerType.Random),
                IsConnectedToFacebook = Player.FBID != 0,
                Friends = Others.Where(a => a.IsFriend).Select(a => Simple(a, SimplePlayer.SimplePlayerType.Friend)).ToList(),
                Variables = Variables,
                WheelEconomy = Economy,
                WheelsData = WheelsData,
                WheelTutorial = WheelTutorial,
                StoredAttackOrSteal = StoredAttack,
                SpecialOffer = SpecialOffer,
            });
        }

        public SpinWheelResponse SpinWheel(SpinType spinType, int cheat)
        {
            Received("SpinWheel", spinType, cheat);
            SpecialWheels[] wheels = WheelsData.SpecialWheels;
            // A tutorial spin costs nothing: the tutorial's bonus spins, shown by the client before it, pay for it.
            int cost = Array.Find(wheels, w => w.SpinType == spinType)?.SpinCost ?? 0;
            if (Spins < cost)
            {
                return Refuse<SpinWheelResponse>(ErrorCodeType.OutOfSpins);
            }

            Spins -= cost;
            TotalSpins++;
            var response = new SpinWheelResponse { SlotId = cheat >= 0 ? cheat : CheatSlot >= 0 ? CheatSlot : Random.Next(Economy.Slots.Length) };
            WheelSegmentEconomy slot = Economy.GetEconomyForSlot(response.SlotId);
            switch (slot.EconomyType)
            {
                case WheelEconomyType.Cash:
                    Player.Cash += slot.Amount;
                    break;
                case WheelEconomyType.Spins:
                    Spins += slot.Amount;
                    break;
                case WheelEconomyType.Shield:
                    Player.Shields = Math.Min(Player.Shields + slot.Amount, MaxShields);
                    break;
                case WheelEconomyType.Attack:
                    Account target = Others[Random.Next(Others.Count)];
                    response.RandomAttackTarget = Simple(target, SimplePlayer.SimplePlayerType.Random);
                    response.RandomAttackIsland = Copy(target.Island);
                    response.RevengeList = RevengeList.Select(a => Simple(a, SimplePlayer.SimplePlayerType.Revenge)).ToList();
                    StoredAttack = response;
                    break;
            }

            return Answer(response);
        }

        public AttackResponse AttackRandom(IslandItemType item)
        {
            Received("AttackRandom", item);
            return Attack(StoredAttack == null ? null : Others.Find(a => a.SecretKey == StoredAttack.RandomAttackTarget.SecretKey), item);
        }

        public AttackResponse AttackFriend(string friendSecretKey, IslandItemType item)
        {
            Received("AttackFriend", friendSecretKey, item);
            return Attack(Others.Find(a => a.IsFriend && a.SecretKey == friendSecretKey), item);
        }

        public AttackResponse AttackRevenge(int revengeIndex, IslandItemType item)
        {
            Received("AttackRevenge", revengeIndex, item);
            return Attack(revengeIndex < RevengeList.Count ? RevengeList[revengeIndex] : null, item);
        }

        // A shield blocks the cannonball and is used up; otherwise the item is damaged, or
        // destroyed when it was damaged already. The gold goes to the player, a third of it on a
        // block.
        private AttackResponse Attack(Account victim, IslandItemType item)
        {
            if (StoredAttack == null || victim == null)
            {
                return Refuse<AttackResponse>(ErrorCodeType.InvalidRequest);
            }

            // The random target's island changed since the spin showed it: the player aims again, at
            // the island sent now.
            if (victim.SecretKey == StoredAttack.RandomAttackTarget.SecretKey && victim.Island.Level != StoredAttack.RandomAttackIsland.Level)
            {
                StoredAttack.RandomAttackIsland = Copy(victim.Island);
                return Answer(new AttackResponse { UpdatedVictimIsland = Copy(victim.Island) });
            }

            StoredAttack = null;
            IslandItem target = victim.Island.Items[item];
            var response = new AttackResponse { PublicID = "attack-" + Requests.Count, GoldGained = 100000 * victim.Island.Level * Math.Max(1, target.Level) };
            if (victim.Shields > 0)
            {
                victim.Shields--;
                response.Result = AttackResult.Shield;
                response.GoldGained /= 3;
            }
            else if (target.IsDamaged)
            {
                victim.Island.Items[item] = new IslandItem(true, 0);
                response.Result = AttackResult.DestroyedItem;
            }
            else
            {
                target.IsDamaged = true;
                response.Result = AttackResult.DamagedItem;
            }

            Player.Cash += response.GoldGained;
            return AddTournamentPoints(Answer(response));
        }

        public ClaimTutorialResponse ClaimTutorial()
        {
            Received("ClaimTutorial");
            if (WheelTutorial == null)
            {
                return Refuse<ClaimTutorialResponse>(ErrorCodeType.InvalidRequest);
            }

            Spins += WheelTutorial.WheelTutorialEndSpins;
            WheelTutorial = null;
            return Answer(new ClaimTutorialResponse());
        }

        public EnterNameResponse EnterName(string name)
        {
            Received("EnterName", name);
            if (Others.Any(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                return Refuse<EnterNameResponse>(ErrorCodeType.NameAlreadyInUse);
            }

            if (BlockedWords.Any(w => name.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return Refuse<EnterNameResponse>(ErrorCodeType.NameContainsSwearWord);
            }

            Player.Name = name;
            return Answer(new EnterNameResponse());
        }

        public ServerResponse SetPirateAvatar(string pirateAvatarId)
        {
            Received("SetPirateAvatar", pirateAvatarId);
            Player.Avatar = pirateAvatarId;
            return Answer(new ServerResponse());
        }

        // The shield the player won beyond the most goes to the friend instead.
        public ServerResponse SendFourthShield(string receiverFacebookId)
        {
            Received("SendFourthShield", receiverFacebookId);
            Account friend = Others.Find(a => a.IsFriend && a.FBID.ToString() == receiverFacebookId);
            if (friend == null)
            {
                return Refuse<ServerResponse>(ErrorCodeType.InvalidRequest);
            }

            friend.Shields = Math.Min(friend.Shields + 1, MaxShields);
            return Answer(new ServerResponse());
        }

        public ServerResponse ReportSpecialWheelTutorialEnd()
        {
            Received("ReportSpecialWheelTutorialEnd");
            WheelsData.DidSpecialWheelsTutorial = true;
            return Answer(new ServerResponse());
        }

        public ServerResponse ReportSalesShown(string saleType)
        {
            Received("ReportSalesShown", saleType);
            return Answer(new ServerResponse());
        }

        private void Received(string name, params object[] args)
        {
            Requests.Add((name, args));
        }

        // A valid answer carries the player's state as it is now, and the richest player as the
        // cash king.
        private T Answer<T>(T response) where T : ServerResponse
        {
            Account king = Others.Append(Player).OrderByDescending(a => a.Cash).First();
            response.IsValid = true;
            response.PlayerState = new Player
            {
                Spins = Spins,
                TotalSpins = TotalSpins,
                Cash = Player.Cash,
                Shields = Player.Shields,
                CashKing = Simple(king, SimplePlayer.SimplePlayerType.Random),
                CashKingCash = (int)king.Cash,
            };
            response.PlayerIsland = Copy(Player.Island);
            return response;
        }

        // A refused request changes nothing and carries no state.
        private static T Refuse<T>(ErrorCodeType errorCode) where T : ServerResponse, new()
        {
            return new T { ErrorCode = errorCode };
        }

        private static SimplePlayer Simple(Account account, SimplePlayer.SimplePlayerType type)
        {
            return new SimplePlayer { Name = account.Name, FBID = account.FBID, PirateAvatar = account.Avatar, SecretKey = account.SecretKey, PlayerType = type };
        }

        private static IslandData Copy(IslandData island)
        {
            return new IslandData { Level = island.Level, Items = island.Items.ToDictionary(i => i.Key, i => new IslandItem(i.Value.IsDamaged, i.Value.Level)) };
        }
    }
}
