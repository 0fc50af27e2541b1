using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program afresh: its own settings file, a fixed seed, the log kept.</summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected Play()
    {
        EngineHost.Quit();
        EngineHost.PrefsFile = Path.GetTempFileName();
        UnityEngine.Random.InitState(7);
        Console.SetOut(log);
    }

    /// <summary>A run that catches the first point, flies off the strip and goes back to the menu.</summary>
    protected static readonly string[] RunAndBackToMenu = { "click Start", "wait 0.6", "hold 2", "wait 4", "click Cancel", "wait 0.3" };

    protected static void Launch(params string[] commands)
    {
        Scene.Load();
        EngineHost.Run(1);
        Do(commands);
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Commands.Run(command);
    }

    protected static void Saved(string prefs) => File.WriteAllText(EngineHost.PrefsFile, prefs);

    protected string[] Lines => log.ToString().Split('\n').Select(l => l.TrimEnd()).ToArray();

    protected int Count(string line) => Lines.Count(l => l == line);

    protected static T Panel<T>(UiPanelType type) where T : MUI.MView<UiPanelType> => Scene.ui.GetPanel<T>(type);

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(EngineHost.PrefsFile);
    }
}
