using System;
using System.Globalization;
using MUI;
using UnityEngine;

/// <summary>Plays the scene from commands, one a line, each followed by a state line.</summary>
public static class Commands
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Load();
        EngineHost.Run(1);
        Console.WriteLine(State());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Run(line);
            Console.WriteLine(State());
        }
    }

    public static void Run(string line)
    {
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                EngineHost.Run(seconds);
                break;
            case "hold" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                EngineHost.Touch(true);
                EngineHost.Run(seconds);
                EngineHost.Touch(false);
                EngineHost.Frame();
                break;
            case "click":
                var view = Scene.ui.CurrentView;
                if (view != null && view.GetComponent<CanvasGroup>().interactable && Scene.buttons[view].TryGetValue(arg, out var button))
                    button.onClick.Invoke();
                else
                    Console.WriteLine("No button " + arg + " on screen");
                break;
            case "key" when Enum.TryParse<KeyCode>(arg, true, out var key):
                EngineHost.Press(key);
                EngineHost.Frame();
                break;
            default:
                Console.WriteLine("Commands: wait S, hold S, click NAME, key K");
                break;
        }
    }

    public static string State()
    {
        var panel = Scene.ui.CurrentView is MView<UiPanelType> view ? view.Type.ToString() : "None";
        var player = Scene.player.transform.position;
        return $"[{panel}] score {Scene.game.score}, high score {Scene.game.highScore}, player x {player.x:F1} z {player.z:F1}, camera z {Scene.cam.transform.position.z:F1}, background {Scene.cam.backgroundColor}";
    }
}
