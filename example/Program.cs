// The host: does the Unity player's part for the scripts in src/. It sets the project's layers, registers the
// scenes of the build settings, reads the keys held from standard input and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
    // The project's Input Manager: key -> axis or button, and the value it adds.
    static readonly Dictionary<string, (string name, float value)> keys = new Dictionary<string, (string, float)>
    {
        ["w"] = ("Vertical", 1),
        ["s"] = ("Vertical", -1),
        ["a"] = ("Horizontal", -1),
        ["d"] = ("Horizontal", 1),
        ["space"] = ("Jump", 1),
        ["mouse0"] = ("Fire1", 1),
        ["mouse1"] = ("Fire2", 1),
        ["1"] = ("Equip1", 1),
        ["2"] = ("Equip2", 1),
        ["3"] = ("Equip3", 1),
        ["escape"] = ("Cancel", 1),
        ["r"] = ("Restart", 1),
    };

    public static void Start()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.layers = new[] { "Default", "Player", "Enemy" };
        Engine.scenes.Clear();
        Engine.scenes.Add(("Loading", Scenes.Loading));
        Engine.scenes.Add(("Level", Scenes.Level));
        Engine.Begin();
    }

    /// <summary>One line of input: the keys held (mx/my with a number for mouse motion) for xN frames.</summary>
    public static string Run(string line)
    {
        Dictionary<string, float> held = new Dictionary<string, float>();
        int frames = 1;
        foreach (string key in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (key[0] == 'x')
            {
                frames = int.Parse(key[1..]);
                continue;
            }
            (string name, float value) = key.StartsWith("mx") ? ("Mouse X", Number(key)) : key.StartsWith("my") ? ("Mouse Y", Number(key)) : keys[key];
            held[name] = held.GetValueOrDefault(name) + value;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(held);
        }
        return Status();
    }

    static float Number(string text) => float.Parse(text[2..]);

    static string Status()
    {
        string s = $"t={Time.time:0.00} scene={SceneManager.GetActiveScene().name}";
        foreach ((Rect r, Texture t) in Graphics.drawn)
        {
            s += $" draw {t.name} at {r.x},{r.y} {r.width}x{r.height}";
        }
        return s + Scenes.Status();
    }

    static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line));
        }
    }
}
