// The stand-ins' settings: what the player's install, Steam and the game's options would give.
// The host (the example) sets them from the folder it is started with.
public static class StandInSettings
{
    /// <summary>Application.persistentDataPath: own mods and the PlayerPrefs file.</summary>
    public static string PersistentDataPath = ".";
    /// <summary>Application.dataPath: the game's data folder.</summary>
    public static string DataPath = ".";
    /// <summary>Where the Steam stand-in keeps the published items, one folder an item.</summary>
    public static string WorkshopFolder = "workshop";
    /// <summary>Where the Steam stand-in installs subscribed items, one folder an item id.</summary>
    public static string WorkshopInstallFolder = ".";
    /// <summary>Localization.language at start.</summary>
    public static string Language = System.Environment.GetEnvironmentVariable("GAME_LANGUAGE") ?? "English";
}
