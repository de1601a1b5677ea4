/// <summary>
/// Remembers which part of the game (module) the player is in.
/// </summary>
public class ModuleManager
{
    public static readonly ModuleManager Instance = new ModuleManager();

    public string currentModule;

    public void EnterModule(string name, bool restart = true)
    {
        currentModule = name;
    }
}
