using System.Collections.Generic;

// Keeps the trace of what the player did, by category, and hands each entry to the log.
public class TraceLogManager
{
    public List<string> Entries { get; } = new List<string>();

    public void WriteEntry(string entry, string category)
    {
        var line = "[" + category + "] " + entry;
        Entries.Add(line);
        Debugger.Log(line, Debugger.LogLevelType.Log);
    }
}
