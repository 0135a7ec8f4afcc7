using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: starts level 0 and runs the engine on commands from standard input, one a line:
/// wait SECONDS, tap, click NAME, show.
/// </summary>
public static class Player
{
    public static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
            Do(line);
    }

    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadLevel(0);
    }

    public static void Do(string line)
    {
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0)
            return;
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            for (int frame = 0; frame < Math.Round(seconds / Engine.FrameTime); frame++)
                Engine.Frame();
        else if (words[0] == "tap" && words.Length == 1)
        {
            Engine.Tap();
            Engine.Frame();
        }
        else if (words[0] == "click" && words.Length == 2)
            Click(words[1]);
        else if (words[0] == "show" && words.Length == 1)
            Show();
        else
            Console.WriteLine("error: unknown command '" + line.Trim() + "' (wait SECONDS, tap, click NAME, show)");
    }

    /// <summary>
    /// A sprite button by the name of an active object, else an OnGUI button drawn in the last
    /// frame, by its style's name. A second frame draws what the click led to.
    /// </summary>
    static void Click(string name)
    {
        var sprite = GameObject.Find(name);
        var drawn = Engine.drawn.FirstOrDefault(item => item.button && item.style.name == name);
        if (sprite != null)
            Engine.Click(sprite);
        else if (drawn.style != null)
            Engine.Click(drawn.rect.center);
        else
        {
            Console.WriteLine("error: no button '" + name + "' on screen");
            return;
        }
        Engine.Frame();
        Engine.Frame();
    }

    static void Show()
    {
        Console.WriteLine("level " + Engine.loadedLevel + " " + Engine.loadedLevelName);
        foreach (var go in Engine.Active())
            Console.WriteLine("  object " + go.name + " " + go.transform.position);
        foreach (var text in Engine.Active().Select(go => go.guiText).Where(text => text != null && text.enabled && !string.IsNullOrEmpty(text.text)))
            Console.WriteLine("  text " + text.text.Replace("\n", "\\n"));
        foreach (var item in Engine.drawn)
            Console.WriteLine(item.button ? "  button " + item.style.name : "  label " + item.text);
    }
}
