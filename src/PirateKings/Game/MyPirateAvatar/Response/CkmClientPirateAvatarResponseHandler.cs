/*
 * Declares a class with no members that implements ICkmClientPirateAvatarResponseHandler.
 */
namespace PirateKings.Game.MyPirateAvatar.Response
{
    public class CkmClientPirateAvatarResponseHandler : ICkmClientPirateAvatarResponseHandler
    {
    }
}
