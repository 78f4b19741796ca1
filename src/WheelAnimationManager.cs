using System;
using UnityEngine;

public class WheelAnimationManager : JellySingleton<WheelAnimationManager, WheelAnimationManager>, IWheelAnimationManager
{
    [SerializeField] private ShieldAnimation _shield;
    // One per WheelAnimationType, in the enum's order.
    [SerializeField] private WheelAnimation[] _animations;

    public ShieldAnimation Shield
    {
        get { return _shield; }
    }

    public override void Init()
    {
    }

    public bool IsPlaying()
    {
        return _shield.IsPlaying() || Array.Exists(_animations, animation => animation.IsPlaying());
    }

    public bool IsPlaying(WheelAnimationType type)
    {
        return _animations[(int)type].IsPlaying();
    }

    // Run here: the animation's own object stays hidden until its Play shows it.
    public void ShowWheelAnimation(WheelAnimationType type)
    {
        StartCoroutine(_animations[(int)type].Play());
    }
}
