using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine with the host's layouts and empty saved data.</summary>
public abstract class GameTest
{
    static GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
    }

    protected GameTest()
    {
        Engine.ResetAll();
        PlayerPrefs.DeleteAll();
        GlobalDataManager.ResetFoodIndex();
        Layouts.RegisterAll();
    }

    /// <summary>Loads a scene as the host does and lets its first frame run.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Runs typed commands and returns everything printed meanwhile.</summary>
    protected static string Play(params string[] lines)
    {
        return Printed(() => { foreach (string line in lines) Commands.Run(line); });
    }

    /// <summary>Everything the action prints.</summary>
    protected static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter sw = new StringWriter();
        Console.SetOut(sw);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return sw.ToString();
    }

    protected static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    protected static void AssertAt(float x, float y, Vector3 p)
    {
        Assert.Equal(x, p.x, 2);
        Assert.Equal(y, p.y, 2);
    }

    protected static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    protected static T Find<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
    }
}
