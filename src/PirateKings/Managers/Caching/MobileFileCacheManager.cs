/*
 * A class with no members that implements IFileCacheManager.
 */
namespace PirateKings.Managers.Caching
{
    public class MobileFileCacheManager : IFileCacheManager
    {
    }
}
