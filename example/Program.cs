// The start: does Unity's part. It builds each level in code (Levels), plays it on the
// stand-in engine from commands typed one a line, and prints what a player would see and hear.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// The number of Engine.Heard entries already printed. Frame moves it forward so each sound is
    /// printed once.
    /// </summary>
    static int heard = 0;

    public static void Main()
    {
        Levels.Register();
        // Prints the level's number together with its LevelIds name.
        Engine.LevelLoaded = level => Console.WriteLine("level " + level + " " + (LevelIds)level);
        // Register has to run first so that this level has a builder.
        Engine.LoadLevel((int)LevelIds.SelectLanguage);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Text after '#' is dropped and empty entries are removed, so blank or comment-only
            // lines give no words and are skipped.
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
                Play(words);
        }
    }

    static void Play(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Runs the number of frames closest to the time asked for: if Step were 0.02,
                // "wait 1" would run 50 frames.
                for (int i = 0; i < Math.Round(Number(words[1]) / Engine.Step); i++)
                    Frame();
                break;
            case "click":
                // Click, key and button each run one frame, so the input is taken in. Axis and
                // level run none.
                Engine.Click(Number(words[1]), Number(words[2]));
                Frame();
                break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                Frame();
                break;
            case "button":
                Engine.PressButton(words[1]);
                Frame();
                break;
            case "axis":
                // The axis value stays set for every later frame.
                Engine.SetAxis(words[1], Number(words[2]));
                break;
            case "level":
                Engine.LoadLevel(int.Parse(words[1]));
                break;
            case "look":
                // The rest of the words are joined back together, so names with spaces such as
                // "Filing Cabinet" can be looked up.
                foreach (GameObject go in Engine.FindAll(string.Join(" ", words, 1, words.Length - 1)))
                    Console.WriteLine("  " + Look(go));
                break;
            case "powerups":
                // Four arguments: a count, then the x, y and z of the spawn point.
                PowerUpSpawner.SpawnPowerUps(int.Parse(words[1]), new Vector3(Number(words[2]), Number(words[3]), Number(words[4])));
                break;
            case "show":
                foreach (Drawn drawn in Engine.Drawn)
                    Console.WriteLine("  " + drawn);
                foreach (TextMesh text in Engine.Live<TextMesh>())
                    if (text.gameObject.active)
                        Console.WriteLine("  text " + text.name + ": " + text.text);
                break;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", words));
                break;
        }
    }

    // Where an object is, where it faces (and its top, which shows a spin about that), its scale, and what of it shows
    static string Look(GameObject go)
    {
        Transform t = go.transform;
        string line = go.name + " at " + t.position + " facing " + t.forward + " up " + t.up + " scale " + t.localScale;
        Renderer renderer = go.GetComponent<Renderer>();
        ParticleEmitter emitter = go.GetComponent<ParticleEmitter>();
        LineRenderer beam = go.GetComponent<LineRenderer>();
        TrailRenderer trail = go.GetComponent<TrailRenderer>();
        if (!go.active)
            line += " inactive";
        if (renderer != null && !renderer.enabled)
            line += " hidden";
        if (emitter != null && emitter.emit)
            line += " emitting";
        if (beam != null)
            line += " line " + beam.positions.Length + " points";
        if (trail != null)
            line += " trail " + trail.positionCount + " points";
        return line;
    }

    static float Number(string word)
    {
        // The invariant culture reads "0.5" the same way whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // One frame, then the sounds it played
    static void Frame()
    {
        Engine.Frame();
        for (; heard < Engine.Heard.Count; heard++)
            Console.WriteLine("sound " + Engine.Heard[heard]);
    }
}
