using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.ShareGame
{
    /// <summary>
    /// Keeps the event it was last dispatched with, which its bound command reads.
    /// </summary>
    public class ShareGameSignal : Signal<ShareGameEvent>
    {
        public ShareGameSignal()
        {
            AddListener(shareGameEvent => ShareGameEvent = shareGameEvent);
        }

        public ShareGameEvent ShareGameEvent { get; private set; }
    }
}
