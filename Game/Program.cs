using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console player: builds the scene, runs its first frame, then plays typed commands (click, type, hold, wait),
/// printing the screen as text after each. The log goes to standard error.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Step();
        Console.WriteLine(Screen());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    public static string Run(string command)
    {
        string[] words = command.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                Button button = Shown<Button>().FirstOrDefault(b => b.name == argument);
                if (button == null) return "no button " + argument + " is shown";
                try
                {
                    button.onClick.Invoke();
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
                break;
            case "type":
                InputField field = Shown<InputField>().FirstOrDefault();
                if (field == null) return "no input field is shown";
                field.text = argument;
                break;
            case "hold":
                string[] hold = argument.Split(' ');
                if (hold.Length != 2 || !float.TryParse(hold[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                    return "hold takes a name and a value, as in: hold Horizontal 1";
                Input.Hold(hold[0], value);
                break;
            case "wait":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    return "wait takes seconds, as in: wait 2";
                for (int i = 0; i < Math.Round(seconds * 60) && !Application.quitRequested; i++) Engine.Step();
                break;
            default:
                return "commands: click NAME, type TEXT, hold NAME VALUE, wait SECONDS";
        }
        return Screen();
    }

    public static string Screen()
    {
        var screen = new StringBuilder();
        foreach (Canvas canvas in Canvases())
        {
            screen.AppendLine("[" + canvas.name + "]");
            List<GameObject> shown = Below(canvas.transform).ToList();
            foreach (GameObject g in shown)
            {
                if (g.GetComponent<Text>() is Text text && text.enabled)
                    screen.AppendLine("  " + g.name + ": " + text.text.TrimEnd().Replace("\n", "\n    "));
                if (g.GetComponent<Image>() is Image image && image.enabled)
                    screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0}: height {1:0.00}", g.name, g.transform.localScale.y));
            }
            screen.AppendLine("  buttons: " + string.Join(" ", shown.Where(g => g.GetComponent<Button>() != null).Select(g => g.name)));
        }
        screen.Append("in view:");
        var drawn = Engine.scene.Where(g => g.transform.parent == null && !Scene.Scenery.Contains(g) && Engine.InView(g.transform.position));
        foreach (IGrouping<string, GameObject> group in drawn.GroupBy(g => g.name))
        {
            if (group.Count() > 2) screen.Append(" " + group.Key + " x" + group.Count());
            else foreach (GameObject g in group)
                screen.Append($" {g.name} ({(int)MathF.Round(g.transform.position.x)}, {(int)MathF.Round(g.transform.position.y)})");
        }
        return screen.ToString();
    }

    static IEnumerable<Canvas> Canvases() => Engine.scene.Select(g => g.GetComponent<Canvas>()).Where(c => c != null && c.enabled);

    static IEnumerable<T> Shown<T>() where T : Component =>
        Canvases().SelectMany(c => Below(c.transform)).Select(g => g.GetComponent<T>()).Where(c => c != null);

    static IEnumerable<GameObject> Below(Transform t) =>
        Enumerable.Range(0, t.childCount).Select(t.GetChild).SelectMany(c => new[] { c.gameObject }.Concat(Below(c)));
}
