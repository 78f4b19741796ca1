/*
 * Shows which actions score tournament points. SetExplanationView hides both panels first. It then
 * fills either the single-action panel or as many multi-action slots as exist, picks each icon by
 * action type, and shows the remaining-time panel in the multi case. UpdateEndDate sets the time
 * label, ShowCalculatingResultsView hides the time panel, and UpdateCalculatingResultsLabel sets
 * the results text.
 */
using System.Collections.Generic;
using System.Linq;
using PirateKings.Framework.DataTypes.Tournaments;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    public class TournamentExplanationView : MonoBehaviour
    {
        [SerializeField] private TournamentActionView _singleActionPanel = null;
        [SerializeField] private GameObject _multipleActionsPanel = null;
        [SerializeField] private TournamentActionView[] _multipleActions = null;

        [SerializeField] private GameObject _remainingTimePanel = null;
        [SerializeField] private TextMeshProUGUI _remainingTimeLabel = null;
        [SerializeField] private TextMeshProUGUI _calculatingResultsText = null;

        [SerializeField] private Sprite _stealIconImage = null;
        [SerializeField] private Sprite _attackIconImage = null;

        public void SetExplanationView(Dictionary<TournamentActionType, TournamentActionViewData> actionsViewData)
        {
            var viewsCount = actionsViewData.Count;

            // Both panels start hidden so a previous call's layout never stays visible when the
            // action count changes.
            _singleActionPanel.gameObject.SetActive(false);
            _multipleActionsPanel.SetActive(false);

            if (viewsCount == 0)
            {
                return;
            }

            var hasSingleView = viewsCount == 1;

            if (hasSingleView)
            {
                // Single is valid here because the count is exactly one.
                var singleActionKvp = actionsViewData.Single();
                
                _singleActionPanel.gameObject.SetActive(true);
                _singleActionPanel.SetActionView(GetActionIconByType(singleActionKvp.Key),
                                                 singleActionKvp.Value);
            }
            else
            {   
                _multipleActionsPanel.SetActive(true);

                int actionIndex = 0;

                foreach (var actionViewDataKvp in actionsViewData)
                {
                    // Actions beyond the slot count are dropped: with three actions and two slots,
                    // only the first two in dictionary enumeration order are shown.
                    if (actionIndex > _multipleActions.Length - 1)
                    {
                        break;
                    }

                    _multipleActions[actionIndex].SetActionView(GetActionIconByType(actionViewDataKvp.Key), 
                                                                actionViewDataKvp.Value);
                    actionIndex++;
                }

                // Only the multi-action layout turns the remaining-time panel on; the single and
                // empty cases leave its state unchanged.
                _remainingTimePanel.SetActive(true);
           }
        }

        public void UpdateEndDate(string formattedEndDate)
        {
            _remainingTimeLabel.text = formattedEndDate;
        }

        public void ShowCalculatingResultsView()
        {
            _remainingTimePanel.SetActive(false);
        }

        public void UpdateCalculatingResultsLabel(string text)
        {
            _calculatingResultsText.text = text;
        }

        private Sprite GetActionIconByType(TournamentActionType actionType)
        {
            switch (actionType)
            {
                case TournamentActionType.Attack:
                    return _attackIconImage;

                case TournamentActionType.Steal:
                    return _stealIconImage;

                // Unknown types log an error and return null, and SetActionView then keeps the
                // current icon.
                default:
                    Debugger.Log("Unknown tournament action type: " + actionType, Debugger.LogLevelType.Error);
                    return null;
            }
        }
    }
}
