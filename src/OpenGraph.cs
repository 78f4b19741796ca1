using FacebookStandIn;

// Posts the player's game actions as stories on the signed-in player's own Facebook feed.
public static class OpenGraph
{
    public static void PostIslandAttack(int islandLevel, IslandItemType item, string firstName, AttackResult result, string targetName)
    {
        if (Facebook.SignedIn != null)
        {
            Facebook.PostMessage(null, string.Format("{0} attacked {1}'s {2} on island {3}: {4}", firstName, targetName, item, islandLevel, result));
        }
    }
}
