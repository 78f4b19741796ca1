/*
 * Builds a single view of a received pirate avatar from either a purchase response or a
 * video-bonus claim, so later code reads the same properties in both cases. The private
 * constructors restrict creation to the two static factories. Every property has a private setter
 * that is assigned only in a constructor, so the values are fixed after creation.
 */
namespace PirateKings.Framework.DataTypes
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Responses;
    using PirateKings.Chests;

    public class PirateAvatarReceiveSequenceData
    {
        /// <summary>
        /// Copies each field one to one and marks the chest type as Avatar.
        /// </summary>
        private PirateAvatarReceiveSequenceData(BuyPirateAvatarResponse response)
        {
            IsNew = response.IsNew;
            Level = response.Level;
            PirateAvatar = response.PirateAvatar;
            DuplicateAvatarId = response.DuplicateAvatarId;
            Version = response.Version;
            ChestID = response.ChestID;
            HasAllPirates = response.HasAllPirates;
            TotalPirateCredits = response.TotalPirateCredits;
            PirateCreditsAmount = response.PirateCreditsAmount;
            CreditAdded = response.CreditAdded;
            Origin = response.Origin;
            ChestType = ChestType.Avatar;
        }

        /// <summary>
        /// Avatar fields come from the prize's nested BuyChestResponse. ChestID holds the claim's
        /// TotalVideosWatched, and ChestType is Wooden rather than Avatar.
        /// </summary>
        private PirateAvatarReceiveSequenceData(VideoBonusClaimResponse response)
        {
            BuyPirateAvatarResponse avatarInfo = response.Prize.BuyChestResponse;
            IsNew = avatarInfo.IsNew;
            Level = avatarInfo.Level;
            PirateAvatar = avatarInfo.PirateAvatar;
            DuplicateAvatarId = avatarInfo.DuplicateAvatarId;
            Version = avatarInfo.Version;
            ChestID = response.TotalVideosWatched;
            HasAllPirates = avatarInfo.HasAllPirates;
            TotalPirateCredits = avatarInfo.TotalPirateCredits;
            PirateCreditsAmount = avatarInfo.PirateCreditsAmount;
            CreditAdded = avatarInfo.CreditAdded;
            Origin = avatarInfo.Origin;
            ChestType = ChestType.Wooden;
        }

        public bool IsNew { get; private set; }
        public string Level { get; private set; }
        public string PirateAvatar { get; private set; }
        public string DuplicateAvatarId { get; private set; }
        public int Version { get; private set; }
        public int ChestID { get; private set; }
        public bool HasAllPirates { get; private set; }
        public int TotalPirateCredits { get; private set; }
        public int PirateCreditsAmount { get; private set; }
        public int CreditAdded { get; private set; }
        public PirateAvatarChestOrigin Origin { get; private set; }
        public ChestType ChestType { get; private set; }

        public static PirateAvatarReceiveSequenceData FromAvatarBoughtResponse(BuyPirateAvatarResponse response)
        {
            return new PirateAvatarReceiveSequenceData(response);
        }

        public static PirateAvatarReceiveSequenceData FromVideoBonusClaimResponse(VideoBonusClaimResponse response)
        {
            return new PirateAvatarReceiveSequenceData(response);
        }
    }
}
