using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the engine stand-in anew for each test, with a save folder of its own, and keeps what the game prints.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly StringWriter output = new();
    readonly TextWriter console = Console.Out;

    protected SceneTest()
    {
        Host.Reset();
        PurchaseFreeAds.m_StoreController = null;
        Input.acceleration = default;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    protected string[] Lines() => output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    protected int Count(string text) => output.ToString().Split(text).Length - 1;

    protected static T Add<T>(string name, Vector3 position = default) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    protected static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
            Host.Frame(deltaTime);
    }

    protected static bool Is(Component component, string state) => component.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    // The holder of the game's singletons, with the player on an object of its own.
    protected static PlayerManager Player(Vector3 position = default)
    {
        var player = Add<PlayerManager>("ScriptsHolderGO");
        player.m_playerTr = Add<CharacterController>("Player", position).transform;
        return player;
    }

    // A scene as the example builds it; the first frame runs its Awake and Start.
    protected static void Scene(int index)
    {
        Scenes.Register();
        SceneManager.LoadScene(index);
        Frames(1);
    }
}
