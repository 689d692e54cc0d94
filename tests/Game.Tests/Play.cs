using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene as the start program does, with a temporary data folder and PlayerPrefs file,
/// and drives it with the program's own typed commands.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string folder = Directory.CreateTempSubdirectory("game-test").FullName;

    protected Play(string scene = "Outdoors")
    {
        Application.dataPath = folder;
        File.WriteAllText(SaveFile, "");
        PlayerPrefs.FilePath = Path.Combine(folder, "PlayerPrefs.txt");
        Application.QuitRequested = false;
        Input.ReleaseAll();
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
        PlayerStats.health = PlayerStats.PlayerRockDamage = PlayerStats.PlayerTreeDamage = PlayerStats.PlayerEnemyDamage = 0;
        Seed.WorldSeed = 0;
        Signal.activeSignals.Clear();
        SpaceShip.HasEnteredOrbit = false;
        SpaceLander.IsCurrentlyLanded = false;
        LoadWaterSettings.SetDamage(false, 0);
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Load(scene);
    }

    protected string SaveFile => Path.Combine(folder, "SAVE_FILE_DO_NOT_EDIT.txt");

    protected static void Load(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Step();
    }

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>Runs typed commands of the start program, one a line.</summary>
    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    /// <summary>What an action printed, exceptions the engine logged included.</summary>
    protected static string Printed(Action action)
    {
        var was = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); } finally { Console.SetOut(was); }
        return printed.ToString();
    }

    protected static GameObject Find(string name) => Program.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static GameObject Player => Find("Player");
    protected static Inventory Inventory => Get<Inventory>("Player");
    protected static playerHealth Health => Get<playerHealth>("Player");

    /// <summary>Puts the player just in front of an object and faces it, as walking there would.</summary>
    protected static void GoTo(string name, float distance = 1.5f)
    {
        var target = Find(name).transform.position;
        var player = Player.transform;
        var away = player.position - target;
        away.y = 0;
        player.position = new Vector3(target.x, player.position.y, target.z) + (away.magnitude < 0.01f ? Vector3.back : away.normalized) * distance;
        Run("face " + name, "face " + name);
    }

    /// <summary>Walks to the pickup and clicks it.</summary>
    protected static void PickUp(string name) { GoTo(name); Run("click"); }
}
