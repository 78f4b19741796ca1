/*
 * Init stores both ids, starts loading both avatar sprites through ProfileImageHelper and
 * preselects the left id; the click handlers only switch SelectedAvatarId between the stored ids.
 * The images and the selection are separate, so changing the selection never reloads a sprite.
 */
using PirateKings.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.GUI.Popups.FirstAvatarPopup
{
    /// <summary>
    /// The two avatar buttons of the first-run popup; the left one is chosen until the player taps
    /// the other.
    /// </summary>
    public class FirstAvatarButtonController : MonoBehaviour
    {
        [SerializeField]
        private Image _leftAvatarImage;

        [SerializeField]
        private Image _rightAvatarImage;

        private string _leftAvatarId;
        private string _rightAvatarId;

        /// <summary>
        /// Null until Init runs.
        /// </summary>
        public string SelectedAvatarId { get; private set; }

        public void Init(string leftAvatarId, string rightAvatarId)
        {
            _leftAvatarId = leftAvatarId;
            _rightAvatarId = rightAvatarId;
            // Sprites are set inside callbacks, so the images may fill in after Init returns,
            // while the selection is ready at once.
            ProfileImageHelper.GetPlayerAvatar(leftAvatarId, sprite => _leftAvatarImage.sprite = sprite);
            ProfileImageHelper.GetPlayerAvatar(rightAvatarId, sprite => _rightAvatarImage.sprite = sprite);
            SelectedAvatarId = leftAvatarId;
        }

        public void OnLeftAvatarClicked()
        {
            SelectedAvatarId = _leftAvatarId;
        }

        public void OnRightAvatarClicked()
        {
            SelectedAvatarId = _rightAvatarId;
        }
    }
}
