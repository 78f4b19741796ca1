/*
 * Results an avatar call reports: success, or failure to update the avatar on the server.
 */
namespace PirateKings.Game.MyPirateAvatar.Inventory
{
    public enum PirateAvatarsInventoryCallResultType
    {
        Success,
        ErrorUpdatingPlayerAvatarOnServer
    }
}
