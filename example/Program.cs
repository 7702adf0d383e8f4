// The start: a short example program that does the host's part, as Unity would. It registers the
// scenes, loads the menu and runs the frames, takes one typed command a line and prints the screen
// after each: the renderer's plain stand-in.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const string Usage = "commands: w a s d r t (a key), click NAME, tap NAME (a button), wait SECONDS";
    static int heard;

    public static void Main() => Run(Console.In, Console.Out);

    public static void Run(TextReader input, TextWriter output)
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Step();
        output.Write(Screen());
        for (string line; !Application.hasQuit && (line = input.ReadLine()) != null;)
        {
            if (!Command(line)) output.WriteLine(Usage + "; no active, interactable button has that name");
            else if (!Application.hasQuit) output.Write(Screen());
        }
    }

    /// <summary>Carries out one typed command; false when it is none, or names no button to press.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string verb = words[0].ToLowerInvariant(), name = words.Length > 1 ? words[1].Trim() : "";
        if ((verb == "click" || verb == "tap") && FindButton(name) is Button button && button.interactable)
            Step(KeyCode.None, button, verb == "tap" ? 1 : 0); // an on-screen arrow needs one touch
        else if (verb == "wait" && double.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
            Wait(seconds);
        else if (verb.Length == 1 && char.IsLetter(verb[0]) && Enum.TryParse(verb, true, out KeyCode key))
            Step(key);
        else
            return false;
        return true;
    }

    /// <summary>The active button of that name, or null.</summary>
    public static Button FindButton(string name) => Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);

    /// <summary>A frame with that input, then frames as for Wait, so that what it set off shows.</summary>
    public static void Step(KeyCode key = KeyCode.None, Button click = null, int touches = 0)
    {
        PlayerLoop.Frame(key, click, touches);
        Wait(PlayerLoop.frameTime);
    }

    /// <summary>Frames for that long on the game clock, and more until the scene in view has started.</summary>
    public static void Wait(double seconds)
    {
        for (int i = 0; i < Math.Round(seconds / PlayerLoop.frameTime); i++) PlayerLoop.Frame();
        while (!PlayerLoop.sceneStarted) PlayerLoop.Frame();
    }

    /// <summary>The scene's name, its active texts and buttons and, in a level, the shown sprites around
    /// the camera.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder($"== {SceneManager.GetActiveScene().name} ==\n");
        screen.AppendLine("texts: " + string.Join(" | ", Object.FindObjectsOfType<Text>().Select(t => t.text)));
        screen.AppendLine("buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Select(b => b.interactable ? b.name : b.name + "(locked)")));
        var camera = GameObject.Find("Main Camera");
        if (camera != null)
        {
            var rows = Enumerable.Range(0, 7).Select(_ => new StringBuilder(new string(' ', 11))).ToArray();
            int x = (int)Math.Round(camera.transform.position.x), y = (int)Math.Round(camera.transform.position.y);
            // Floors first, the player last, so that what stands on a tile is drawn over it.
            foreach (var sprite in Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.enabled)
                         .OrderByDescending(s => Array.IndexOf(Scenes.Sprites, s.sprite.name)))
            {
                int col = (int)Math.Round(sprite.transform.position.x) - x + 5, row = y - (int)Math.Round(sprite.transform.position.y) + 3;
                int index = Array.IndexOf(Scenes.Sprites, sprite.sprite.name);
                if (col >= 0 && col < 11 && row >= 0 && row < 7)
                    rows[row][col] = sprite.sprite.name == "floor" && !sprite.color.Equals(Scenes.Floor) ? ',' : Scenes.Legend[index];
            }
            foreach (var row in rows) screen.AppendLine("|" + row + "|");
        }
        if (AudioSource.played != heard) screen.AppendLine("(step sound)");
        heard = AudioSource.played;
        return screen.ToString();
    }
}
