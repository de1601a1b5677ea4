using System.Collections.Generic;

/// <summary>
/// Remembers which part of the game (module) the player is in, and how often each was entered.
/// </summary>
public class ModuleManager
{
    public static readonly ModuleManager Instance = new ModuleManager();

    public string currentModule;
    public Dictionary<string, int> enterCounts = new Dictionary<string, int>();

    /// <summary>
    /// Makes name the current module. With count, the entry is also counted.
    /// </summary>
    public void EnterModule(string name, bool count = true)
    {
        currentModule = name;
        if (count)
        {
            int n;
            enterCounts.TryGetValue(name, out n);
            enterCounts[name] = n + 1;
        }
    }
}
