/*
 * Content the top wood bar can show: friends connect, gifting or premium store.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar
{
    public enum TopWoodBarContentType
    {
        FriendsConnect,
        Gifting,
        PremiumStore
    }
}
