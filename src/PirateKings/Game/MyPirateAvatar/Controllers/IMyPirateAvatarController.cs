/*
 * Declares IMyPirateAvatarController as an interface with no members.
 */
namespace PirateKings.Game.MyPirateAvatar.Controllers
{
    public interface IMyPirateAvatarController
    {
    }
}
