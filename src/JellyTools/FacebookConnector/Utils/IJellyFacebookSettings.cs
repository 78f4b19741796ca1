/*
 * An empty settings interface, implemented by JellyFacebookSettings.
 */
namespace JellyTools.FacebookConnector.Utils
{
    public interface IJellyFacebookSettings
    {
    }
}
