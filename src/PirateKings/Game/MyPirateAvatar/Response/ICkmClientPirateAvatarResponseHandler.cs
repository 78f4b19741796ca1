/*
 * Declares ICkmClientPirateAvatarResponseHandler as an interface without members.
 */
namespace PirateKings.Game.MyPirateAvatar.Response
{
    public interface ICkmClientPirateAvatarResponseHandler
    {
    }
}
