using System;
using UnityEngine;

/// <summary>
/// The host: starts the game at the menu with its data in "data" (or the folder given as the first
/// argument) and runs the commands read from standard input, one a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Engine.Reset(args.Length > 0 ? args[0] : "data");
        Scenes.Register();
        Engine.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            Host.Execute(line);
    }
}
