using UnityEngine;

/// <summary>
/// An action popup with an icon, one of _icons in ActionPopupIconType order.
/// </summary>
public class IconActionPopup : AbstractActionPopup
{
    [SerializeField] private GameObject[] _icons;

    public void SetIcon(ActionPopupIconType icon)
    {
        for (int i = 0; i < _icons.Length; i++)
        {
            _icons[i].SetActive(i == (int)icon);
        }
    }

    public enum ActionPopupIconType
    {
        Shiled,
        Cannon,
        Skull
    }
}
