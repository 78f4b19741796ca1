/*
 * Declares IFileCacheManager as an interface without members.
 */
namespace PirateKings.Managers.Caching
{
    public interface IFileCacheManager
    {
    }
}
