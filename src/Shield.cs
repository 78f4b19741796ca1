using System.Collections;
using UnityEngine;

/// <summary>
/// The shield dome over an attacked island: faded in when it blocks a cannon ball, with its cracks
/// and shatter effect placed by the attack.
/// </summary>
public class Shield : MonoBehaviour
{
    public ParticleSystem GlassShatters;
    public GameObject Cracks;
    [SerializeField] private Renderer _dome;

    public void HideShield()
    {
        SetAlpha(0f);
        Cracks.SetActive(false);
    }

    public IEnumerator FadeShield(bool fadeIn, float time = 0.5f)
    {
        float from = _dome.material.color.a;
        float to = fadeIn ? 1f : 0f;
        for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
        {
            SetAlpha(Mathf.Lerp(from, to, elapsed / time));
            yield return null;
        }
        SetAlpha(to);
        if (!fadeIn)
        {
            Cracks.SetActive(false);
        }
    }

    private void SetAlpha(float alpha)
    {
        Color color = _dome.material.color;
        color.a = alpha;
        _dome.material.color = color;
    }
}
