/*
 * Declares a class with no members, carrying no data or behaviour.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Store
{
    public class PirateQuestValuableAmountData
    {
    }
}
