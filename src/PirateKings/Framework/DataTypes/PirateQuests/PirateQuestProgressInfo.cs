/*
 * Pairs a quest id with its current progress value.
 */
namespace PirateKings.Framework.DataTypes.PirateQuests
{
    using PirateKings.Assets.Scripts.Framework.DataTypes.Store;

    public class PirateQuestProgressInfo
    {
        public string QuestId;
        public int QuestProgress;
    }
}
