using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does Unity's part. Loads scene 0, then reads one command a line from standard input
/// (a key: Return, Space, P; "wait SECONDS"; an active button's name; a slider's name and a number)
/// and prints the screen after each.
/// </summary>
public static class Play
{
    public static void Main()
    {
        Scenes.Register();
        Start();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Do(line.Trim());
            Console.WriteLine(Screen());
        }
    }

    public static void Start()
    {
        SceneManager.LoadScene(0);
        Run(1);
    }

    // One frame more where a component waits for its Start, so a newly loaded scene has drawn.
    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
        if (Engine.StartsPending) Engine.Frame();
    }

    public static void Do(string command)
    {
        string[] words = command.Split(' ');
        string sliderName = string.Join(" ", words.Take(words.Length - 1));
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == command);
        Slider slider = Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == sliderName);
        bool number = float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
        if (Enum.GetNames(typeof(KeyCode)).Contains(command))
        {
            Input.Press(Enum.Parse<KeyCode>(command));
        }
        else if (words[0] == "wait" && number)
        {
            Run((int)Math.Round(value / 0.02f));
            return;
        }
        else if (button != null)
        {
            if (button.interactable) button.onClick.Invoke();
        }
        else if (slider != null && number)
        {
            slider.value = value;
        }
        else
        {
            Console.WriteLine($"Nothing here is called \"{command}\".");
            return;
        }
        Run(1);
    }

    /// <summary>The scene's name, every active Text, slider and button (a disabled button is marked off).</summary>
    public static string Screen()
    {
        var lines = new List<string> { "== " + SceneManager.GetActiveScene().name };
        lines.AddRange(Object.FindObjectsOfType<Text>().Select(t => t.name + ": " + t.text));
        lines.AddRange(Object.FindObjectsOfType<Slider>().Select(s => "Slider " + s.name + ": " + s.value));
        lines.Add("Buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.interactable ? b.name : b.name + " (off)")));
        return string.Join(Environment.NewLine, lines);
    }
}
