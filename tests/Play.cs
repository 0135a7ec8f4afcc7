using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook;
using UnityEngine;
using Xunit;

// The engine's state is static, as the game's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the player does, from a fresh start.</summary>
static class Play
{
    /// <summary>
    /// Starts the player at Home, with the game's statics as a new run has them, on the Facebook
    /// data in graph (JSON text), or the stand-in's own data when null.
    /// </summary>
    public static void Start(string graph = null)
    {
        string path = null;
        if (graph != null)
            File.WriteAllText(path = Path.GetTempFileName(), graph);
        Environment.SetEnvironmentVariable("FACEBOOK_GRAPH", path);
        FB.Reset();
        SetStatic(typeof(GameManager), "rateGameCount", 1);
        SetStatic(typeof(TortaVex), "currentAdCount", 1);
        SetStatic(typeof(AdmobAdListener), "_instanceFound", false);
        SetStatic(typeof(AdmobAdListener), "_loadedInterstitialAd", false);
        GameManager.isOnDialog = SceneFading.isFading = false;
        Player.Start();
    }

    public static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    /// <summary>Runs the player's commands and returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        return Printed(() => { foreach (var command in commands) Player.Do(command); });
    }

    public static string Printed(Action action)
    {
        var saved = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(saved); }
        return output.ToString();
    }

    /// <summary>From Home to the Game level's tutorial, ready for the first tap.</summary>
    public static void ToGame()
    {
        Run("wait 0.5", "click HomeBtnPlay", "wait 0.5");
    }

    public static PlayerController Dragon { get { return (PlayerController)UnityEngine.Object.FindObjectOfType(typeof(PlayerController)); } }

    /// <summary>
    /// Places the dragon, frame by frame, where flaps would bring it: the next gap ahead, offset
    /// by dy, until done. Returns what it printed.
    /// </summary>
    public static string Guide(Func<bool> done, float dy = 0)
    {
        var player = Dragon;
        var dragon = player.transform;
        var output = Printed(() =>
        {
            for (int frame = 0; frame < 90 * 60 && !done(); frame++)
            {
                var gap = Engine.Active().Where(go => go.name == "Gap" && go.transform.position.x > dragon.position.x - 1.5f)
                    .OrderBy(go => go.transform.position.x).First();
                dragon.position = new Vector3(dragon.position.x, gap.transform.position.y + dy, 0);
                player.rigidbody2D.velocity = Vector2.zero;
                Engine.Frame();
            }
        });
        Assert.True(done());
        return output;
    }

    /// <summary>A run that scores score points, then falls to the ground and ends in game over.</summary>
    public static string GameOver(int score = 0)
    {
        var output = Run("tap") + Guide(() => Dragon.curScore == score);
        return output + Run("wait 3.5");
    }
}
