// Drives the game as a player does: a fresh engine, the host's scenes, and the host's own commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Empties the engine and PlayerPrefs, seeds Random, boots the host and waits for the start screen.</summary>
    public static string Boot(int seed = 1)
    {
        Engine.Reset();
        UnityEngine.Random.seed = seed;
        GameManager.ZombieHitCount = 0;
        return Do("wait 1");
    }

    /// <summary>Runs host commands and returns everything printed meanwhile, the game's lines included.</summary>
    public static string Do(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            if (Time.frameCount == 0) Host.Boot();
            foreach (string command in commands) output.Write(Host.Execute(command));
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static T Find<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<T>();
    }

    public static CarManager Car { get { return GameManager.Instance.Player.GetComponent<CarManager>(); } }

    /// <summary>From the start screen to a run with the car accelerating (the start animation done).</summary>
    public static string StartRun(params string[] garage)
    {
        string output = Do("tap Button_Play");
        output += Do(garage);
        return output + Do("tap Button_Start", "wait 3.5");
    }
}
