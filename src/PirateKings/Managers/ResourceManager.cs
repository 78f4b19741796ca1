/*
 * Declares ResourceManager as a class with no members.
 */
namespace PirateKings.Managers
{
    public class ResourceManager
    {
    }
}
