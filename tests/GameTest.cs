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
