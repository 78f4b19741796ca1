/*
 * StrangeIoC signal that hands one string to each listener on dispatch.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Gifting
{
    public class ClaimGiftSignal : Signal<string>
    {
    }
}
