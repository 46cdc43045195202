using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game at the menu in an empty world with its own data folder, and plays it
/// through the example's commands, reading what the stand-in prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const string Fired = "[sound] sounds/fire: play one shot";

    protected readonly string data = Path.Combine(Path.GetTempPath(), "gun-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringBuilder output = new StringBuilder();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(new StringWriter(output));
        Restart();
    }

    /// <summary>Starts the game again on the same data folder.</summary>
    protected void Restart()
    {
        Engine.Reset(data);
        Scenes.Register();
        Engine.Start();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int from = output.Length;
        foreach (string command in commands)
            Host.Execute(command);
        return output.ToString(from, output.Length - from);
    }

    /// <summary>Opens a gun from the menu and waits until it can fire.</summary>
    protected string Open(string gun)
    {
        return Run("tap " + gun + " Button", "wait 1");
    }

    protected static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }

    protected static int Count(string text, string part)
    {
        int n = 0;
        for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + part.Length))
            n++;
        return n;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(data))
            Directory.Delete(data, true);
    }
}
