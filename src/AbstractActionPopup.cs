using System;
using JellyTools.Extensions;
using TMPro;
using UnityEngine;

/// <summary>
/// A popup of the ActionPopupManager: slides in from HiddenPosition to its place under the manager,
/// slides back out on Hide, then raises Closed and is destroyed.
/// </summary>
[RequireComponent(typeof(MoveTween))]
public abstract class AbstractActionPopup : MonoBehaviour
{
    // Local, off screen.
    public Vector3 HiddenPosition = new Vector3(0f, -1000f, 0f);
    [SerializeField] protected TextMeshProUGUI _messageText;

    public event Action Closed;

    // The copy of an inactive prefab stays hidden until it is shown.
    public void Show()
    {
        gameObject.SetActive(true);
        transform.localPosition = HiddenPosition;
        Slide(Vector3.zero, null);
    }

    public void Hide()
    {
        Slide(HiddenPosition, OnHidden);
    }

    public void SetMainText(string text)
    {
        _messageText.text = text;
    }

    private void Slide(Vector3 target, Action onComplete)
    {
        MoveTween tween = GetComponent<MoveTween>();
        tween.OnTweenComplete = onComplete;
        tween.Play(target, ActionPopupManager.Instance.SlideTime, Easing.EaseType.EaseOutCubic, 0f, true);
    }

    private void OnHidden()
    {
        Closed.SafeInvoke();
        Destroy(gameObject);
    }
}
