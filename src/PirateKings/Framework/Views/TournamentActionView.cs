/*
 * Fills one tournament action panel with two descriptions, their point values and an optional
 * icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    public class TournamentActionView : MonoBehaviour
    {
        [SerializeField] private Image _actionIconImage = null;

        [SerializeField] private TextMeshProUGUI _actionDescription1 = null;
        [SerializeField] private TextMeshProUGUI _actionDescription2 = null;

        [SerializeField] private TextMeshProUGUI _actionRewardPoints1 = null;
        [SerializeField] private TextMeshProUGUI _actionRewardPoints2 = null;

        /// <summary>
        /// actionViewData is dereferenced unconditionally, so it cannot be null.
        /// </summary>
        public void SetActionView(Sprite actionIconImage, TournamentActionViewData actionViewData)
        {
            _actionDescription1.text = actionViewData.ActionDescription1;
            _actionDescription2.text = actionViewData.ActionDescription2;

            _actionRewardPoints1.text = actionViewData.PointsPerAction1.ToString();
            _actionRewardPoints2.text = actionViewData.PointsPerAction2.ToString();

            // A null icon, as returned for unknown action types, leaves the sprite already on the
            // image in place.
            if (actionIconImage != null)
            {
                _actionIconImage.sprite = actionIconImage;
            }
        }
    }
}
