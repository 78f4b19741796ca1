/*
 * A class with no members that implements IMyPirateAvatarController.
 */
namespace PirateKings.Game.MyPirateAvatar.Controllers
{
    public class MyPirateAvatarController : IMyPirateAvatarController
    {
    }
}
