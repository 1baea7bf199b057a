/*
 * Builds each component on fresh objects and checks it by stepping simulated time. The constructor
 * and Dispose both unload the scene, so objects left by one test or another test class do not
 * reach the next, except those kept with DontDestroyOnLoad.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The components that the example's scene does not hold, each on its own objects.</summary>
public class ComponentTests : IDisposable
{
    /// <summary>
    /// Two separate types, so the scene-found singleton and the created one each have their own
    /// instance.
    /// </summary>
    class SceneSingleton : Singleton<SceneSingleton> { }
    class CreatedSingleton : Singleton<CreatedSingleton> { }

    public ComponentTests()
    {
        UnityHost.UnloadScene();
    }

    public void Dispose()
    {
        UnityHost.UnloadScene();
    }

    [Fact]
    public void StatDemoShowsSelectedLockedAndJokerThenLetsContinue()
    {
        // The demo starts inactive and transparent; the test leaves showing it to Open.
        var demo = new GameObject("Stat Demo");
        demo.SetActive(false);
        demo.AddComponent<CanvasGroup>().alpha = 0;
        var tutorial = demo.AddComponent<Tutorial>();
        tutorial.button = new GameObject("Continue").AddComponent<Button>();
        tutorial.statControllers = Enumerable.Range(0, 2).Select(i =>
        {
            var stat = new GameObject("Stat " + i);
            stat.transform.SetParent(demo.transform);
            var controller = stat.AddComponent<StatController>();
            controller.animator = stat.AddComponent<Animator>();
            return controller;
        }).ToArray();
        var animators = tutorial.statControllers.Select(stat => stat.animator).ToArray();

        tutorial.Open();
        // Checks follow the running total: at 2.2 s only the first stat is selected, at 6.2 s both
        // are locked and Continue blocked, at 8.2 s both show the joker unlocked, at 9.2 s
        // Continue works.
        UnityHost.Run(2.2f);
        Assert.True(animators[0].GetBool("Selected"));
        Assert.False(animators[1].GetBool("Selected"));
        UnityHost.Run(4);
        Assert.All(animators, animator => Assert.True(animator.GetBool("Locked")));
        Assert.False(tutorial.button.interactable);
        UnityHost.Run(2);
        Assert.All(animators, animator => Assert.True(animator.GetBool("Joker") && !animator.GetBool("Locked")));
        UnityHost.Run(1);
        Assert.True(tutorial.button.interactable);
    }

    [Fact]
    public void UnstoppableCoroutineRunsOnAfterTheSceneIsGone()
    {
        var steps = 0;
        IEnumerator Count()
        {
            for (int i = 0; i < 3; i++)
            {
                steps++;
                yield return null;
            }
        }

        // Unloading right after the start would end a scene object's coroutine; three steps within
        // half a second, ten frames, show this one kept running.
        Coroutines.Unstoppable(Count());
        UnityHost.UnloadScene();
        UnityHost.Run(0.5f);
        Assert.Equal(3, steps);
    }

    [Fact]
    public void LoadSceneWaitsItsDelayThenReplacesTheScene()
    {
        var loader = new GameObject("Loader");
        // Inactive while sceneName and delay are set, so the loader's startup sees them on
        // activation.
        loader.SetActive(false);
        var load = loader.AddComponent<LoadScene>();
        load.sceneName = "Loaded By Test";
        load.delay = 1;
        loader.SetActive(true);

        UnityHost.Run(0.8f);
        Assert.NotEqual("Loaded By Test", SceneManager.requestedScene);
        // 0.8 s falls short of the one-second delay and 1.2 s passes it; Assert.False on the
        // loader uses the engine's bool conversion, false once destroyed.
        UnityHost.Run(0.4f);
        Assert.Equal("Loaded By Test", SceneManager.requestedScene);
        Assert.False(loader);
    }

    [Fact]
    public void Camera2DKeepsTheHalfSizesInViewAtAnyAspect()
    {
        var camera2D = new GameObject("Camera").AddComponent<Camera2D>();
        var camera = camera2D.GetComponent<Camera>();

        camera.aspect = 0.5f;
        // One frame lets Camera2D react to the new aspect; sizes are compared to three decimal
        // places.
        UnityHost.Step();
        Assert.Equal(10.8f, camera.orthographicSize, 3);
        camera.aspect = 1;
        UnityHost.Step();
        Assert.Equal(9.6f, camera.orthographicSize, 3);
    }

    [Fact]
    public void SingletonIsTheScenesObjectOrOneThatOutlivesTheScene()
    {
        var inScene = new GameObject("In Scene").AddComponent<SceneSingleton>();
        Assert.Same(inScene, SceneSingleton.Instance);

        var created = CreatedSingleton.Instance;
        Assert.NotNull(created);
        UnityHost.UnloadScene();
        // The scene's instance is destroyed, while the created one survives and stays the
        // instance.
        Assert.False(inScene);
        Assert.True(created);
        Assert.Same(created, CreatedSingleton.Instance);
    }
}
