/*
 * An empty interface for Facebook management, implemented by JellyFacebookManager.
 */
namespace JellyTools.Facebook
{
    public interface IFacebookManager
    {
    }
}
