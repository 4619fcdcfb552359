using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example afresh for each test, with prefs kept in a folder of the test's own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        Host.DataPath = dataPath;
        Program.Start();
    }

    /// <summary>Runs example commands; each must be taken.</summary>
    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Assert.Null(Program.Run(line));
    }

    protected static string Show() => Program.Show();

    /// <summary>Steps frames until the condition holds.</summary>
    protected static void WaitFor(Func<bool> condition, int maxFrames = 300)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < maxFrames, "timed out");
            Host.Step();
        }
    }

    /// <summary>A restart: a new load of the kept prefs.</summary>
    protected static void Restart()
    {
        Host.Reset();
        Program.Start();
    }

    protected static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>(true).First(c => c.name == name);

    public void Dispose()
    {
        var errors = Host.Errors.ToList();
        Host.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        Assert.Empty(errors);
    }
}
