/*
 * Drives the game for tests. Level registers the game, sets Input.Joysticks and starts the host on
 * a level; Lines hands each line to Game.Play in order and returns what was written to the console
 * meanwhile; the other helpers are one-line reads and moves in the current scene. Tests run one at
 * a time across the assembly, since Said swaps the process-wide Console.Out and every helper reads
 * one shared scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's levels as the program does: its registered builders, its typed lines.
static class Play
{
    public static void Level(string level, params string[] joysticks)
    {
        Game.Register();
        Input.Joysticks = joysticks;
        Host.Start(level);
    }

    public static string Lines(params string[] lines) => Said(() => Array.ForEach(lines, Game.Play));

    public static string Said(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static Vector3 At(string name) => Find(name).transform.position;
    public static void Put(string name, float x, float y) => Find(name).transform.position = new Vector3(x, y, 0);
    public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    public static MortyMothState State(GameObject moth) => moth.GetComponent<MortyMothBehaviour>().mothState;
    public static bool Lit(string lamp) => Find(lamp).GetComponent<LightEmitter>().GetEnabled();
    public static float Tint(GameObject shown) => shown.renderer.material.GetColor("_TintColor").a;
    public static string Current() => Tagged("RespawnManager")[0].GetComponent<RespawnManager>().currentRespawn.name;
    public static float Arrow() => Find("Arrow").transform.localPosition.y;
    public static string Menu() => Find("PauseMenu").renderer.material.name;
    public static string[] Prompts() => Tagged("Tutorial").Where(t => Tint(t) > 0).Select(t => t.renderer.material.name).ToArray();
}
