using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a freshly loaded scene, with its own settings file, and drives it with
/// the example's commands while reading what the game prints.
/// </summary>
public abstract class Play : IDisposable
{
    static readonly TextWriter console = Console.Out;
    readonly string prefs = Path.GetTempFileName();
    protected readonly StringWriter Out = new StringWriter();

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Holoville.HOTween.HOTween.Play();
        Run("release Jump", "axis Horizontal 0", "axis Mouse X 0", "axis Mouse Y 0");
        Scenes.Register();
        Console.SetOut(Out);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    protected static void Load(int scene)
    {
        EngineLoop.Load(scene);
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected string Printed()
    {
        string text = Out.ToString();
        Out.GetStringBuilder().Clear();
        return text;
    }
}
