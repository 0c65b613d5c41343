// The start: loads the game's scene as the engine would, steps frames of fixed game time and reads
// commands, one a line: wait S, tap, click NAME, scroll NAME N, quit. After each it prints the
// screen: the active pages, visible texts, buttons that can be clicked and the clips that play.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Program
{
    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Console.WriteLine(Run(line));
    }

    public static void Start()
    {
        Engine.RegisterScene(GameScene.Name, GameScene.Build);
        Engine.LoadScene(GameScene.Name);
        Settle();
    }

    // A loaded scene comes up on screen a quarter second later, as it would on a device.
    static void Settle()
    {
        while (Time.timeSinceLevelLoad < 0.25f) Engine.Frame();
    }

    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var name = string.Join(" ", words.Skip(1));
        Action input = null;
        switch (words.FirstOrDefault())
        {
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Engine.Step(seconds);
                break;
            case "tap" when words.Length == 1:
                input = () => { };
                break;
            case "click":
                var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && Clickable(b));
                if (button == null) return "no button on screen: " + name;
                input = () => { if (Clickable(button)) button.onClick.Invoke(); };
                break;
            case "scroll" when words.Length > 2 && int.TryParse(words[^1], out var screen):
                name = string.Join(" ", words.Skip(1).SkipLast(1));
                var snap = UnityEngine.Object.FindObjectsOfType<HorizontalScrollSnap>().FirstOrDefault(s => s.name == name && Shown(s));
                if (snap == null) return "no scroll on screen: " + name;
                input = () => snap.GoToScreen(screen);
                break;
            default:
                return "unknown command: " + line;
        }
        // Input goes to one frame; the screen is read two frames later, once its changes show.
        if (input != null)
        {
            Engine.Frame(input, words[0] == "tap");
            Engine.Step(2 * Engine.dt);
        }
        Settle();
        return Screen();
    }

    // Only the current screen of a scroll snap is in view.
    static bool Shown(Component c)
    {
        for (var t = c.transform; t.parent != null; t = t.parent)
        {
            var snap = t.parent.GetComponent<HorizontalScrollSnap>();
            if (snap != null && t.GetSiblingIndex() != snap._currentScreen) return false;
        }
        return true;
    }

    static bool Clickable(Button b) => b.enabled && b.interactable && Shown(b);

    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine("== " + string.Join(", ", GameScene.Pages.Where(p => p.activeSelf).Select(p => p.name)));
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text.Trim() != "" && Shown(t)))
            sb.AppendLine(t.name + ": " + t.text.Trim());
        foreach (var t in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => t.text.Trim() != ""))
            sb.AppendLine(t.name + ": " + t.text.Trim());
        sb.AppendLine("buttons: " + string.Join(" | ", UnityEngine.Object.FindObjectsOfType<Button>().Where(Clickable).Select(b => b.name).Distinct()));
        sb.Append("playing: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && !a.mute).Select(a => a.clip.name)));
        return sb.ToString();
    }
}
