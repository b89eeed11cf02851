using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene, built as the example builds it, with a temporary PlayerPrefs
/// file. What the game prints is kept; a logged exception fails the test.
/// </summary>
public abstract class Game : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
    readonly StringWriter output = new StringWriter();
    readonly TextWriter stdout = Console.Out;
    readonly TextWriter stderr = Console.Error;

    protected Game()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Console.SetOut(output);
        Console.SetError(output);
        Scene.Load();
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
        File.Delete(prefs);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    /// <summary>Runs the example's commands and returns what they printed.</summary>
    protected string Do(params string[] commands) => Printed(() => { foreach (string command in commands) Host.Run(command); });

    protected string Printed(Action action)
    {
        int from = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(from);
    }

    protected string Screen => Do("show");

    /// <summary>Starts the program again, with the progress saved up to lastLevel.</summary>
    protected static void Restart(int lastLevel)
    {
        new PlayerController().setLastLevel(lastLevel);
        Scene.Load();
    }

    /// <summary>Replaces a level's data with these rows, codes split by spaces.</summary>
    protected static void Level(int number, params string[] rows)
    {
        string level = string.Join(",", rows.Select(r => "{\"row\":[\"" + r.Replace(" ", "\",\"") + "\"]}"));
        Engine.Register("Levels/" + number, new TextAsset("{\"levelNumber\":" + number + ",\"dieCount\":1,\"rotationY\":90,\"level\":[" + level + "]}"));
    }

    protected void PlayLevel1() => Do("tap", "wait 3", "click 1", "wait 2.5", "tap", "wait 1.5");

    /// <summary>Picks a level that has no introduction and waits for the panel transition.</summary>
    protected void PlayLevel(int number) => Do("tap", "wait 3", "click " + number, "wait 2.5");

    protected void Walk(params string[] arrows)
    {
        foreach (string arrow in arrows) Do("key " + arrow + "Arrow", "wait 1");
    }

    protected static IEnumerable<GameObject> All() => Engine.Roots.SelectMany(Below);

    static IEnumerable<GameObject> Below(GameObject o) => new[] { o }.Concat(Enumerable.Range(0, o.transform.childCount).SelectMany(i => Below(o.transform.GetChild(i).gameObject)));

    protected static GameObject Find(string name) => All().First(o => o.name == name);

    protected static GameScript Script => Camera.main.GetComponent<GameScript>();

    protected static Player Bear(string code = "p") => All().Select(o => o.GetComponent<Player>()).First(p => p != null && p.pInfo.code == code);

    protected static Cube Cube(string code) => All().Select(o => o.GetComponent<Cube>()).First(c => c != null && c.cubeInfo.cubeRealCode == code);
}
