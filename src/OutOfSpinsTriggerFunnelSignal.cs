/*
 * A parameterless signal, bound as a singleton in MainGameContext.
 */
using strange.extensions.signal.impl;

public class OutOfSpinsTriggerFunnelSignal : Signal
{
}
