using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A loading icon shown at a point of the screen with the progress in percent.
/// </summary>
public class LoadingIcon : JellySingleton<LoadingIcon, LoadingIcon>
{
    [SerializeField] private GameObject _icon;
    [SerializeField] private Text _percentText;

    public override void Init()
    {
    }

    public void Show(Vector3 position)
    {
        transform.position = position;
        ShowPercent(0f);
        _icon.SetActive(true);
    }

    // 0.5 shows "50%".
    public void ShowPercent(float progress)
    {
        _percentText.text = (int)(progress * 100) + "%";
    }

    public void Hide()
    {
        _icon.SetActive(false);
    }
}
