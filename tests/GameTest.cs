using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Each test starts a fresh engine with its own saved-data folder and drives the game through the
/// host's commands, reading what they print.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected GameHost Host;

    protected GameTest()
    {
        Console.SetOut(output);
        Launch();
    }

    /// <summary>
    /// Starts the program again on the same saved data. Seed 298 lays every pickup but the heart
    /// into the first group of road that carries them.
    /// </summary>
    protected void Launch(int seed = 298)
    {
        Host = new GameHost(Folder);
        Host.Launch();
        UnityEngine.Random.InitState(seed);
    }

    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
        return output.ToString();
    }

    /// <summary>
    /// What was printed since the last Run began.
    /// </summary>
    protected string Output
    {
        get { return output.ToString(); }
    }

    /// <summary>
    /// Launch, the main menu, the play button and the intro; the first run's tutorial is pressed.
    /// </summary>
    protected string StartRun()
    {
        return Run("wait 3.5", "click MainPanel OnClickGameStartBtn", "wait 3.5", "tap directorBtn");
    }

    protected static GameObject Obj(string name)
    {
        return Object.FindObjectsOfType<Transform>(true).First(t => t.name == name).gameObject;
    }

    protected static T Get<T>(string name)
    {
        return Obj(name).GetComponent<T>();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(Folder))
        {
            Directory.Delete(Folder, true);
        }
    }
}
