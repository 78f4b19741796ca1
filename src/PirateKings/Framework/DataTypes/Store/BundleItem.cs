/*
 * One resource in a bundle: which resource it is and how many.
 */
namespace PirateKings.Framework.DataTypes.Store
{
    public class BundleItem
    {
        public PlayerResourceType Valuable { get; set; }
        public int Amount { get; set; }
    }
}
