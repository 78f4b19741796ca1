/*
 * Declares IPirateAvatarIconAndFlagDisplayHelper as an interface with no members.
 */
namespace PirateKings.Game.MyPirateAvatar.Controllers
{
    public interface IPirateAvatarIconAndFlagDisplayHelper
    {
    }
}
