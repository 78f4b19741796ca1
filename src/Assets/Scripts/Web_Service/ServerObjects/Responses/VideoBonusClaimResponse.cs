/*
 * Server answer to a video bonus claim: the prize and the running count of watched videos.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class VideoBonusClaimResponse
    {
        public VideoBonusPrize Prize { get; set; }
        public int TotalVideosWatched { get; set; }
    }
}
