/*
 * Implements IAppsFlyerService and is built from an AppsFlyerTrackerCallbacks instance.
 */
namespace PirateKings.Assets.Scripts.Framework.Services
{
    public class AppsFlyerService : IAppsFlyerService
    {
        public AppsFlyerService(AppsFlyerTrackerCallbacks callbacks)
        {
        }
    }
}
