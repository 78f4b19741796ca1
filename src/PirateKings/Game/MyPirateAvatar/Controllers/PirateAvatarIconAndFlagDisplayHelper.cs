/*
 * A class with no members that implements IPirateAvatarIconAndFlagDisplayHelper.
 */
namespace PirateKings.Game.MyPirateAvatar.Controllers
{
    public class PirateAvatarIconAndFlagDisplayHelper : IPirateAvatarIconAndFlagDisplayHelper
    {
    }
}
