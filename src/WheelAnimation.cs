using System.Collections;
using UnityEngine;

// An effect shown over the wheel: Play shows the object and plays its clip, ResetAnimation hides it
// again.
[RequireComponent(typeof(Animation))]
public abstract class WheelAnimation : MonoBehaviour
{
    [SerializeField] private string _clipName;

    public virtual bool IsPlaying()
    {
        return GetComponent<Animation>().isPlaying;
    }

    public virtual void ResetAnimation()
    {
        GetComponent<Animation>().Stop();
        gameObject.SetActive(false);
    }

    public virtual IEnumerator Play()
    {
        gameObject.SetActive(true);
        GetComponent<Animation>().Play(_clipName);
        yield return new WaitForSeconds(GetAnimationLength());
        ResetAnimation();
    }

    public virtual float GetAnimationLength()
    {
        return GetComponent<Animation>()[_clipName].length;
    }
}
