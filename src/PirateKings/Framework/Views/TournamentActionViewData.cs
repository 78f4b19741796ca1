/*
 * Immutable pair of action descriptions, each with the points it earns, read by
 * TournamentActionView.
 */
namespace PirateKings.Framework.Views
{
    public class TournamentActionViewData
    {
        public int PointsPerAction1 { get; private set; }
        public int PointsPerAction2 { get; private set; }
        public string ActionDescription1 { get; private set; }
        public string ActionDescription2 { get; private set; }

        /// <summary>
        /// Values are fixed here; the setters are private, so nothing outside can change them
        /// later.
        /// </summary>
        public TournamentActionViewData(int points1, int points2, string description1, string description2)
        {
            PointsPerAction1 = points1;
            PointsPerAction2 = points2;
            ActionDescription1 = description1;
            ActionDescription2 = description2;
        }
    }
}
