/*
 * Plays a one-shot win flourish: the object scales up from its starting scale while rotating, then
 * fades its material's alpha to zero and hides itself. Start adds its own tweens, caches the
 * scales and colour, then deactivates the object, so PlayEffect must come after Start.
 */
using UnityEngine;

public class SpecialWinEffect : MonoBehaviour {
    public Renderer Mesh;
    public float MaxScale = 2f;
    public float ScaleUpSpeed = 1f;
    public float RotationSpeed = 1f;
    public float AlphaSpeed = 0.5f;
    public int FinalRotation;
    private ScaleTween _scaleTween;
    private RotateTween _rotateTween;
    private Vector3 _minScale;
    private Vector3 _maxScale;
    private ValueToTween _alphaTween;
    private Color _materialColor;
    private float _startAlpha;
    private float _currentAlpha;

    void Start() {
        _scaleTween = gameObject.AddComponent<ScaleTween>();
        _rotateTween = gameObject.AddComponent<RotateTween>();
        _alphaTween = gameObject.AddComponent<ValueToTween>();
        _alphaTween.OnValueChanged = UpdateAlpha;
        _alphaTween.OnTweenComplete = FadeComplete;
        // z stays 1, so only x and y grow to MaxScale.
        _maxScale = new Vector3(MaxScale, MaxScale, 1);
        _minScale = transform.localScale;
        _materialColor = Mesh.material.color;
        _startAlpha = _materialColor.a;
        gameObject.SetActive(false);
    }

    void TestEffect() {
        gameObject.SetActive(true);
        transform.localScale = _maxScale;

        // Rechaining itself makes this a repeating rotation with no fade, unlike PlayEffect.
        _rotateTween.OnTweenComplete = TestEffect;
        _rotateTween.Play(
            new Vector3(0, -30f, transform.localEulerAngles.z + FinalRotation),
            RotationSpeed,
            Easing.EaseType.EaseOutBack
        );
    }

    public void PlayEffect() {
        // Alpha and scale are reset first so a replay starts from the same state as the first
        // play.
        _materialColor.a = _startAlpha;
        Mesh.material.color = _materialColor;
        transform.localScale = _minScale;
        gameObject.SetActive(true);
        ScaleUp();

        _rotateTween.Play(
            new Vector3(0, -30f, transform.localEulerAngles.z + FinalRotation),
            RotationSpeed,
            Easing.EaseType.EaseOutBack
        );
    }

    private void ScaleUp() {
        _scaleTween.Play(_maxScale, ScaleUpSpeed, Easing.EaseType.EaseOutCubic);
        // Fade starts one second after the latest scale-up begins, regardless of ScaleUpSpeed.
        CancelInvoke("FadeOut");
        Invoke("FadeOut", 1);
    }

    private void FadeOut() {
        // If the object was hidden before the fade, alpha drops straight to 0 and the cleanup runs
        // at once.
        if (!gameObject.activeInHierarchy) {
            UpdateAlpha(0);
            FadeComplete();
            return;
        }

        _alphaTween.Play(_startAlpha, 0, AlphaSpeed, Easing.EaseType.EaseOutBack);
    }

    private void UpdateAlpha(float currentvalue) {
        // Only alpha changes; the other channels stay as read in Start.
        _materialColor.a = currentvalue;
        Mesh.material.color = _materialColor;
    }

    private void FadeComplete() {
        // Stops every tween so none keeps moving the hidden object.
        _rotateTween.Stop();
        _scaleTween.Stop();
        _alphaTween.Stop();
        gameObject.SetActive(false);
    }
}
