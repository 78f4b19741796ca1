/*
 * StrangeIoC signal carrying a single string to its listeners.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Gifting
{
    public class SendFourthShieldSignal : Signal<string>
    {
    }
}
