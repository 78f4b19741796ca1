/// <summary>
/// The game's texts. A format's comment gives its arguments in the order its callers pass them.
/// </summary>
public static class PirateKingStrings
{
    public static class ActionPopup
    {
        // {0} the player who caught you, {1} the amount
        public const string SomeoneFoundFormat = "{0} caught you stealing, but you got away with {1}!";
        // {0} the amount, {1} the player
        public const string YouStoleFromFormat = "You stole {0} from {1}!";
        // {0} the player, {1} attacked or revenged
        public const string AttackButShieldFormat = "{0} {1} you, but your shield blocked the attack!";
        // {0} the player, {1} attacked or revenged, {2} damaged or destroyed, {3} the item
        public const string JustActionedYouFormat = "{0} just {1} you and {2} your {3}!";
        // {0} the player, {1} the amount
        public const string JustStoleFromYouFormat = "{0} just stole {1} from you!";
        // {0} the word NEW
        public const string NewIslandsComingSoonFormat = "{0} islands are coming soon!";
        public const string CanKeepPlayingIsland = "You can keep playing and upgrading this island.";
    }

    public static class ChangeName
    {
        public const string ProblemWithUpdatingName = "There was a problem updating your name. Please try again.";
        public const string NameAlreadyExists = "This name is already taken. Please choose another one.";
        public const string SwearFilter = "This name is not allowed. Please choose another one.";
        public const string NameRules = "Your pirate name must be at least 3 characters long.";
    }

    public static class MessagePopup
    {
        public const string OutOfSpins = "You are out of spins! Wait for more spins or get some in the store.";
        public const string FacebookConnected = "You are connected to Facebook! Enjoy your bonus spins.";
    }

    public static class SimpleTextPopup
    {
        public const string PurchaseFailure = "The purchase could not be completed.";
        public const string ServerError = "Something went wrong. Please try again.";
        public const string AttackIslandChanged = "Your target's island has changed. Choose your target again!";
    }

    public static class SimpleWords
    {
        public const string Damaged = "Damaged";
        public const string Destroyed = "Destroyed";
        public const string RevengedLowerCase = "revenged";
        public const string AttackedLowerCase = "attacked";
        public const string NewUpperCase = "NEW";
    }
}
