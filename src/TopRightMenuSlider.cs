using UnityEngine;

/// <summary>
/// The top-right menu, slid in from off screen to ShownPosition.
/// </summary>
[RequireComponent(typeof(MoveTween))]
public class TopRightMenuSlider : MonoBehaviour
{
    public Vector3 ShownPosition;
    public float SlideTime = 0.3f;

    public bool IsVisible { get; private set; }

    public void SlideIn()
    {
        IsVisible = true;
        GetComponent<MoveTween>().Play(ShownPosition, SlideTime, Easing.EaseType.EaseOutBack, 0f, true);
    }
}
