/*
 * Carries the server's answer to buying a pirate avatar from a chest. It holds whether the avatar
 * is new, the avatar and any duplicate id, the chest, pirate credit totals and what was added, and
 * the chest's origin.
 */
using PirateKings.Chests;

namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class BuyPirateAvatarResponse
    {
        public bool IsNew { get; set; }
        public string Level { get; set; }
        public string PirateAvatar { get; set; }
        public string DuplicateAvatarId { get; set; }
        public int Version { get; set; }
        public int ChestID { get; set; }
        public bool HasAllPirates { get; set; }
        public int TotalPirateCredits { get; set; }
        public int PirateCreditsAmount { get; set; }
        public int CreditAdded { get; set; }
        public PirateAvatarChestOrigin Origin { get; set; }
    }
}
