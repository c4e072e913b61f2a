using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as example/ does, in a fresh data folder, and keeps what it prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly TextWriter stdout = Console.Out;
    /// <summary>The static state that a restart of the app sets anew, as it was before any test.</summary>
    static readonly (FieldInfo field, object value)[] initial = new[] { typeof(Util), typeof(PhotoPage), typeof(WWWHandler), typeof(Time) }
        .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
        .Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();
    readonly StringWriter output = new StringWriter();
    protected readonly string data = Directory.CreateTempSubdirectory("game").FullName;

    protected GameTest() => Console.SetOut(TextWriter.Synchronized(output));

    /// <summary>A cold start of the app: its static state as new, then setup, then the start.</summary>
    protected string Start(string size = "1080x1920", GameServer server = null, Action setup = null)
    {
        foreach ((FieldInfo field, object value) in initial) field.SetValue(null, value);
        CustomUrlSchemeAndroid.installedPackages.Clear();
        setup?.Invoke();
        int from = output.GetStringBuilder().Length;
        Game.server?.Stop();
        Game.Start(new[] { "--size", size, "--data", data }, server);
        return output.ToString().Substring(from);
    }

    /// <summary>Plays the commands; returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) Game.Run(command);
        return output.ToString().Substring(from);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static RawImage Image(string name) => Find(name).GetComponent<RawImage>();

    protected string GoTo(string page) => Run("click SidemenuButton", "click " + page, "wait 1");

    public void Dispose()
    {
        Game.server?.Stop();
        Console.SetOut(stdout);
        Directory.Delete(data, true);
    }
}
