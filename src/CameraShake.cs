using UnityEngine;

/// <summary>
/// Shakes the camera it sits on: a random offset of up to the amount each frame for the duration,
/// then back to where it was.
/// </summary>
public class CameraShake : JellySingleton<CameraShake, CameraShake>
{
    private readonly System.Random _random = new System.Random();
    private Vector3 _restPosition;
    private float _timeLeft;
    private float _amount;

    public override void Init()
    {
    }

    public void Shake(float duration, float amount)
    {
        if (_timeLeft <= 0f)
        {
            _restPosition = transform.localPosition;
        }
        _timeLeft = duration;
        _amount = amount;
    }

    private void Update()
    {
        if (_timeLeft <= 0f)
        {
            return;
        }
        _timeLeft -= Time.deltaTime;
        transform.localPosition = _timeLeft > 0f ? _restPosition + new Vector3(RandomOffset(), RandomOffset(), 0f) : _restPosition;
    }

    private float RandomOffset()
    {
        return (float)(_random.NextDouble() * 2 - 1) * _amount;
    }
}
