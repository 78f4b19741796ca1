/*
 * Moves the splash particles to a world position and plays them together with their child systems.
 * GetSplashTime returns the system's duration in seconds.
 */
using UnityEngine;

public class WaterSplash : JellySingleton<WaterSplash, WaterSplash>
{
    [SerializeField] private ParticleSystem _splash;

    public override void Init()
    {
    }

    public void Play(Vector3 position)
    {
        _splash.transform.position = position;
        _splash.Play(true);
    }

    public float GetSplashTime()
    {
        return _splash.duration;
    }
}
