// One item of an island: its level (0 once destroyed) and whether an attack has damaged it.
public class IslandItem
{
    public IslandItem(bool isDamaged, int level)
    {
        IsDamaged = isDamaged;
        Level = level;
    }

    public bool IsDamaged { get; set; }
    public int Level { get; set; }
}
