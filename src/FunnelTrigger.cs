/// <summary>
/// What started the out-of-spins flow: an auto spin or a click.
/// </summary>
public enum FunnelTrigger
{
    AutoSpin,
    Click
}
