/*
 * An IFacebookManager implementation with no members of its own.
 */
namespace JellyTools.Facebook
{
    public class JellyFacebookManager : IFacebookManager
    {
    }
}
