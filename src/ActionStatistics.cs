/// <summary>
/// Holds three counts of action outcomes: blocked, damaged and destroyed.
/// </summary>
public class ActionStatistics
{
    public int Blocked { get; set; }
    public int Damaged { get; set; }
    public int Destroyed { get; set; }
}
