using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scene anew for each test and drives it as a user would.</summary>
public abstract class SceneTest : IDisposable
{
    protected Scene scene;
    protected readonly List<string> errors = new List<string>();

    protected SceneTest()
    {
        Application.logMessageReceived += OnLog;
        Rebuild(null);
    }

    /// <summary>A new start: no saved preferences, the question sheets downloaded from the folder given.</summary>
    protected void Rebuild(string sheetsFolder)
    {
        UnityHost.UnloadScene();
        PlayerPrefs.DeleteAll();
        // Errors logged by an earlier scene must not count against this one.
        errors.Clear();
        // A fixed seed gives every test the same random sequence.
        UnityEngine.Random.InitState(7);
        scene = Scene.Build(sheetsFolder);
        UnityHost.Run(1);
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception) errors.Add(condition);
    }

    protected void Do(string command)
    {
        scene.Command(command, TextWriter.Null);
    }

    protected bool Active(string name)
    {
        return UnityHost.Objects.Any(gameObject => gameObject.activeInHierarchy && gameObject.name == name);
    }

    public void Dispose()
    {
        // Unhooked so a finished test stops collecting later tests' errors.
        Application.logMessageReceived -= OnLog;
        UnityHost.UnloadScene();
    }
}
