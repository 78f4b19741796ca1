/*
 * StrangeIoC signal that hands one string to each listener on dispatch.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.FriendsConnect
{
    public class OpenFriendsConnectSignal : Signal<string>
    {
    }
}
