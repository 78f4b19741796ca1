/*
 * Holds one quest's identity, text, reward and progress. IsCompleted is true once progress reaches
 * the goal, e.g. 5 of 5 or 6 of 5, and also at progress 0 when the goal is 0.
 */
namespace PirateKings.Framework.DataTypes.PirateQuests
{
    using PirateKings.Assets.Scripts.Framework.DataTypes.Store;

    public class PirateQuest
    {
        public string QuestId;
        public PirateQuestType Type;
        public PirateQuestValuableAmountData QuestReward;
        public string Name;
        public string Description;
        public int QuestProgress;
        public int QuestGoal;

        public bool IsCompleted
        {
            get { return QuestProgress >= QuestGoal; }
        }
    }
}
