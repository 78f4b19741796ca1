/*
 * Declares PreloginManager as a class with no members.
 */
namespace PirateKings.Managers
{
    public class PreloginManager
    {
    }
}
