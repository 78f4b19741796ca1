/*
 * Shows or hides the buy button, and sets the bump or shake trigger on the menu's animator. Init
 * does nothing.
 */
using UnityEngine;

public class TopRightMenu : JellySingleton<TopRightMenu, TopRightMenu>
{
    private const string BUMP_TRIGGER_NAME = "bump";
    private const string SHAKE_TRIGGER_NAME = "shake";

    [SerializeField] private GameObject _buyButton;
    [SerializeField] private Animator _animator;

    public override void Init()
    {
    }

    public void SetBuyButtonActive(bool active)
    {
        _buyButton.SetActive(active);
    }

    public void Bump()
    {
        _animator.SetTrigger(BUMP_TRIGGER_NAME);
    }

    public void Shake()
    {
        _animator.SetTrigger(SHAKE_TRIGGER_NAME);
    }
}
