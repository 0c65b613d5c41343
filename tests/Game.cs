using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the start in this process as a player would: each test begins from clean saved
// preferences and the game's static fields as a fresh start has them.
static class Game
{
    public static StringWriter Log;

    public static void Clean()
    {
        ResetStatics();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
        File.Delete(PlayerPrefs.path);
    }

    // The game's static fields as they were before anything ran, to be put back before each start.
    static readonly (FieldInfo field, object value)[] statics = typeof(UIHandler).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null))).ToArray();

    static void ResetStatics()
    {
        foreach (var (field, value) in statics) field.SetValue(null, value is Array a ? a.Clone() : value);
        UnityEngine.Random.InitState(1);
    }

    // A new start of the program on the same saved preferences.
    public static string Start(bool clean = true)
    {
        if (clean) Clean();
        else ResetStatics();
        Console.SetError(Log = new StringWriter());
        Program.Start();
        return Program.Screen();
    }

    // A start by a player who has seen the tutorial, so Play and Challenges lead to the game.
    public static string StartTutorialSeen(int challengesUnlocked = 1)
    {
        Clean();
        PlayerPrefs.SetInt(GameEnums.helpShowed, 1);
        PlayerPrefs.SetInt(GameEnums.challangesCompleted, challengesUnlocked);
        return Start(false);
    }

    // A game played from the menu by that player, once the first stage is on.
    public static string Play()
    {
        StartTutorialSeen();
        return Do("click Play", "wait 1.2");
    }

    public static string Do(params string[] commands)
    {
        var screen = "";
        foreach (var command in commands) screen = Program.Run(command);
        return screen;
    }

    // Waits until the ball has been over a slice with this tag on its dive to the centre for a second, then taps.
    public static string TapOver(string tag)
    {
        var ball = Find<PlayerController>("Ball").transform;
        for (int over = 0, i = 0; over < 50 && i < 5000; i++, Engine.Frame())
            over = Physics2D.RaycastAll(ball.position, -ball.position, 8).FirstOrDefault(h => h.collider.gameObject.layer != 8).collider?.tag == tag ? over + 1 : 0;
        return Do("tap", "wait 0.2");
    }

    public static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);

    public static string Buttons(string screen) => screen.Split('\n').First(l => l.StartsWith("buttons:"));
}
