using System.Collections.Generic;

// An island with its level and its items.
public class IslandData
{
    public int Level { get; set; }
    public Dictionary<IslandItemType, IslandItem> Items { get; set; }

    // Islands compare by level: zero means the same island.
    public int CompareTo(IslandData other)
    {
        return Level.CompareTo(other.Level);
    }
}
