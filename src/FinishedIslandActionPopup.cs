/*
 * An action popup with a second text field, set through SetSecondaryText.
 */
using TMPro;
using UnityEngine;

public class FinishedIslandActionPopup : AbstractActionPopup
{
    [SerializeField] private TextMeshProUGUI _secondaryText;

    public void SetSecondaryText(string text)
    {
        _secondaryText.text = text;
    }
}
