using System;
using System.Collections;
using System.Linq;
using PirateKings.Framework.Services;
using UnityEngine;

// Watches the back key (Escape) on the frame loop. A press goes to the OnClosePopup handlers, then
// to the OnCloseMenu ones, latest subscriber first (the one opened last lies on top), until one
// returns true.
public class AndroidInputManager : IDisposable
{
    private readonly CoroutineService _coroutineService = new CoroutineService();
    private readonly Coroutine _watch;

    public event Func<bool> OnClosePopup;
    public event Func<bool> OnCloseMenu;

    public bool IsExitPopupEnbaled { get; set; } = true;

    public AndroidInputManager()
    {
        _watch = _coroutineService.StartCoroutine(WatchBackKey());
    }

    private IEnumerator WatchBackKey()
    {
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !RaiseUntilHandled(OnClosePopup))
            {
                RaiseUntilHandled(OnCloseMenu);
            }
            yield return null;
        }
    }

    private static bool RaiseUntilHandled(Func<bool> handlers)
    {
        return handlers != null && handlers.GetInvocationList().Reverse().Any(handler => ((Func<bool>)handler)());
    }

    public void Dispose()
    {
        _coroutineService.StopCoroutine(_watch);
    }
}
