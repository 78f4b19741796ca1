using TMPro;
using UnityEngine;

namespace PirateKings.GUI.UI.Elements.Enter_Pirate_Name
{
    /// <summary>
    /// The pirate name field: keeps what the player typed and shows it.
    /// </summary>
    public class EnterPirateName : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _nameText;

        public string Name { get; private set; } = string.Empty;

        /// <summary>
        /// The input field's change handler.
        /// </summary>
        public void OnNameChanged(string name)
        {
            Name = name;
            _nameText.text = name;
        }

        public void ResetName()
        {
            OnNameChanged(string.Empty);
        }
    }
}
