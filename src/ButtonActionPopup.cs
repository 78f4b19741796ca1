using PirateKings.Framework.Signals.ShareGame;
using UnityEngine;

/// <summary>
/// An action popup with buttons: OK and, for a friend, Brag; or, in share mode, Share and close.
/// The OK and close buttons call Hide.
/// </summary>
public class ButtonActionPopup : AbstractActionPopup
{
    [SerializeField] private GameObject _regularButtons;
    [SerializeField] private GameObject _bragButton;
    [SerializeField] private GameObject _shareButtons;
    private ShareGameEvent _shareEvent;

    public void SetButtons(bool withBrag)
    {
        _regularButtons.SetActive(true);
        _bragButton.SetActive(withBrag);
        _shareButtons.SetActive(false);
    }

    public void SwitchToShareAttackMode(BragManager.BragType bragType)
    {
        _shareEvent = ToShareEvent(bragType);
        _regularButtons.SetActive(false);
        _shareButtons.SetActive(true);
    }

    // The manager hides the popup once the post has been answered.
    public void OnBragClicked()
    {
        ActionPopupManager.Instance.Brag();
    }

    public void OnShareClicked()
    {
        JellyServiceLocator.GetSignal<ShareGameSignal>().Dispatch(_shareEvent);
        Hide();
    }

    private static ShareGameEvent ToShareEvent(BragManager.BragType bragType)
    {
        switch (bragType)
        {
            case BragManager.BragType.Steal:
                return ShareGameEvent.Steal;
            case BragManager.BragType.Damage:
                return ShareGameEvent.AttackDamage;
            case BragManager.BragType.Destroy:
                return ShareGameEvent.AttackDestroy;
            default:
                return ShareGameEvent.AttackShield;
        }
    }
}
