/*
 * Plays sound effects through two AudioSource components added in Init. The shared one plays
 * overlapping one-shots; the looping one holds a single clip until StopFXLoop. Init must run
 * before PlayFX, because it fills the clip table and creates both sources. A delayed call is
 * rescheduled with its delay set to zero, so it later takes the same path as an immediate one.
 */
using System;
using System.Collections.Generic;
using JellyTools.Extensions;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects: one-shots overlap on one source, a looping effect has a source
/// of its own until StopFXLoop. Each SoundFXType has its clip, named after it.
/// </summary>
public class AudioManager : JellySingleton<AudioManager, AudioManager>
{
    /// <summary>
    /// One entry per SoundFXType, filled in Init, so every lookup in PlayFX finds a clip.
    /// </summary>
    private readonly Dictionary<SoundFXType, AudioClip> _clips = new Dictionary<SoundFXType, AudioClip>();
    private AudioSource _fxSource;
    private AudioSource _loopSource;

    public override void Init()
    {
        foreach (SoundFXType type in Enum.GetValues(typeof(SoundFXType)))
        {
            // Each clip is created with only its name set, taken from the enum value.
            _clips[type] = new AudioClip { name = type.ToString() };
        }
        _fxSource = gameObject.AddComponent<AudioSource>();
        _loopSource = gameObject.AddComponent<AudioSource>();
        _loopSource.loop = true;
    }

    public void PlayFX(SoundFXType type, bool loop = false, float delay = 0f, float pitch = 1f)
    {
        if (delay > 0f)
        {
            // Passing 0 as the delay stops the rescheduled call from waiting again.
            this.Invoke(() => PlayFX(type, loop, 0f, pitch), delay);
            return;
        }

        // A new loop replaces the clip the loop source was playing, so at most one loop sounds at
        // a time.
        if (loop)
        {
            _loopSource.clip = _clips[type];
            _loopSource.pitch = pitch;
            _loopSource.Play();
            return;
        }

        // Pitch is set on the shared source, so it also changes one-shots still playing from it.
        _fxSource.pitch = pitch;
        _fxSource.PlayOneShot(_clips[type]);
    }

    public void StopFXLoop()
    {
        _loopSource.Stop();
    }

    public enum SoundFXType
    {
        UIClick,
        WheelWinSpins,
        SpinBarFill,
        GenericTournamentSkullAppear,
        GenericTournamentPopupOpen,
        ChristmasTournamentSkullFlight,
        ChristmasTournamentSkullBounce,
        ChristmasPrizesAppear,
        ChristmasPrizeBeginFlight,
        ChristmasPrizesCameToGiftBox,
        ChristmasTournamentPopupClose,
        CashKingBarChange,
        StealBadgeEffect,
        ShieldGainSuccess,
        ShieldGainFail,
        WheelButtonPress,
        WheelButtonPressFail,
        WheelButtonRelease,
        SpecialWheelIconsChange,
        ButtonRingIconUnlock,
        AttackSparksBlowOut,
        AttackCannonRotate,
        AttackCannonShoot,
        AttackCannonWhistle,
        AttackBoom,
        AttackShieldCrack,
        AttackReturn,
        CashGain
    }
}
