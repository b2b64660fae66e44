using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The stand-ins keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test has a folder of its own and drives the game through the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected string Persistent { get { return Path.Combine(folder, "persistent"); } }
    protected string Data { get { return Path.Combine(folder, "data"); } }

    protected string Start(int level) { return Commands.Start(folder, level); }

    protected string Run(params string[] lines) { return string.Concat(lines.Select(Commands.Run)); }

    /// <summary>Saves the mod with the editor, then moves its file into the workshop folder as item id.</summary>
    protected void SubscribedPack(ModData mod, string id)
    {
        SteamWorkshopManager.instance.SaveMod(mod);
        Directory.CreateDirectory(Path.Combine(Data, id));
        File.Move(Path.Combine(Persistent, mod.name, mod.name + ".xml"), Path.Combine(Data, id, mod.name + ".xml"));
        Directory.Delete(Path.Combine(Persistent, mod.name));
    }

    protected static T Find<T>(string path) where T : class { return Commands.Find(path).GetComponent<T>(); }

    protected static string Label(string path) { return Find<UILabel>(path).text; }

    protected static bool Shown(string path) { return Commands.Find(path).activeInHierarchy; }

    public void Dispose()
    {
        Scene.Reset();
        Localization.language = "English";
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }
}
