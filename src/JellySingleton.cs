using UnityEngine;

/// <summary>
/// Scene singleton: the live instance is set in Awake, initialised with Init, and cleared when it
/// is destroyed.
/// </summary>
public abstract class JellySingleton<T, I> : MonoBehaviour where T : JellySingleton<T, I>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
        Init();
    }

    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public abstract void Init();
}
