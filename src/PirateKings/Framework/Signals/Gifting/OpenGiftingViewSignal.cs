/*
 * StrangeIoC signal that passes one string argument to its listeners.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Gifting
{
    public class OpenGiftingViewSignal : Signal<string>
    {
    }
}
