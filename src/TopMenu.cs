using UnityEngine;

// The top bar, pinned over the attack view while the attack plays.
public class TopMenu : JellySingleton<TopMenu, TopMenu>
{
    private const string SHOWN_PARAMETER_NAME = "shown";
    private const string INSTANT_PARAMETER_NAME = "instant";

    [SerializeField] private Animator _animator;

    public override void Init()
    {
    }

    // Releases the bar: it slides in (shown) or out, or jumps there when instant.
    public void UnpinTop(bool instant, bool shown)
    {
        _animator.SetBool(INSTANT_PARAMETER_NAME, instant);
        _animator.SetBool(SHOWN_PARAMETER_NAME, shown);
    }
}
