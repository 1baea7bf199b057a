// Starts the game as the Unity player would: builds the scene, then runs the typed commands.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        var scene = Scene.Build();
        UnityHost.Run(1);
        Console.WriteLine("Immunify. Commands: click NAME, key, wait SECONDS, look, quit.");
        Console.Write(scene.Look());
        string line;
        while ((line = Console.ReadLine()) != null && scene.Command(line, Console.Out)) { }
        return 0;
    }
}
