/*
 * A video bonus prize, which wraps the chest purchase result it grants.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class VideoBonusPrize
    {
        public BuyPirateAvatarResponse BuyChestResponse { get; set; }
    }
}
