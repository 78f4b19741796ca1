using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Views;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// Mediator for the statistics popup: shows the statistics it was opened with; its close button
    /// closes it.
    /// </summary>
    public class StatisticsPopupMediator : BasePopupMediator<GameStatisticsData>
    {
        [Inject]
        public StatisticsPopupView View { get; set; }

        protected override void Initialize()
        {
            base.Initialize();

            View.ApplyStatistics(PopupData.GameStatistics);
            View.CloseClicked += OnCloseClicked;
        }

        public override void OnRemove()
        {
            View.CloseClicked -= OnCloseClicked;

            base.OnRemove();
        }

        private void OnCloseClicked()
        {
            CloseView(View);
        }
    }
}
