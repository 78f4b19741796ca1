/*
 * Interface with no members, implemented by AppsFlyerService.
 */
namespace PirateKings.Assets.Scripts.Framework.Services
{
    public interface IAppsFlyerService
    {
    }
}
