// The engine's part for the player: each typed command becomes keys, a click, a slider move or time
// on the stand-in's clock, as Unity's PlayerInput and UI would pass them on.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Commands
{
    /// <summary>Click names: the button's object, which must be on the screen, and its handler.</summary>
    private static readonly Dictionary<string, (string button, Action click)> clicks = new Dictionary<string, (string, Action)>
    {
        ["start"] = ("StartButton", () => Menu.StartBut()),
        ["settings"] = ("SettingsButton", () => Menu.SettingsBut()),
        ["close"] = ("CloseButton", () => Menu.CloseSettings()),
        ["about"] = ("AboutButton", () => Menu.AboutAuthor()),
        ["quit"] = ("QuitButton", () => Menu.QuitGame()),
        ["continue"] = ("ContinueButton", () => StoryManager.Instance.CloseHopesWill()),
        ["resume"] = ("ResumeButton", () => GameManager.Instance.EscAction()),
        ["exit"] = ("ExitButton", () => StoryManager.Instance.FinishTheGame()),
    };

    private static readonly Dictionary<string, string> sliders = new Dictionary<string, string>
    {
        ["master"] = "MasterSlider",
        ["music"] = "MusicSlider",
        ["sfx"] = "SFXSlider",
    };

    private static ButtonsMainMenu Menu => GameObject.Find("MainMenu").GetComponent<ButtonsMainMenu>();

    /// <summary>Starts anew in the main menu.</summary>
    public Commands()
    {
        Scenes.Register();
        Engine.Reset();
        SceneManager.LoadScene("MainMenu");
        Settle();
    }

    /// <summary>Runs one command; false once the player quits.</summary>
    public bool Run(string line)
    {
        string[] words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if (command == "quit") return false;
        if (command == "look") Console.WriteLine(Engine.Screen());
        else if (command == "press" && words.Length == 2 && Key(words[1], true))
        {
            Engine.Frame();
            Key(words[1], false);
        }
        else if (command == "hold" && words.Length == 3 && TryNumber(words[2], out float seconds) && Key(words[1], true))
        {
            Engine.Run(seconds);
            Key(words[1], false);
        }
        else if (command == "wait" && words.Length == 2 && TryNumber(words[1], out seconds)) Engine.Run(seconds);
        else if (command == "click" && words.Length == 2 && clicks.TryGetValue(words[1], out var click))
        {
            if (GameObject.Find(click.button) == null) Console.WriteLine($"There is no '{words[1]}' button on the screen.");
            else
            {
                click.click();
                Settle();
            }
        }
        else if (command == "slider" && words.Length == 3 && sliders.TryGetValue(words[1], out string name) && TryNumber(words[2], out float value))
        {
            Slider slider = GameObject.Find(name)?.GetComponent<Slider>();
            if (slider == null) Console.WriteLine($"There is no '{words[1]}' slider on the screen.");
            else
            {
                slider.value = value;
                Engine.Frame();
            }
        }
        else if (command != "") Console.WriteLine($"Unknown command or name: {line.Trim()}");
        return true;
    }

    /// <summary>Two frames: a scene loaded at the end of the first has run Start in the second.</summary>
    private static void Settle()
    {
        Engine.Frame();
        Engine.Frame();
    }

    private static bool TryNumber(string word, out float number) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);

    /// <summary>A key goes down or up: E and Space to the keyboard, the others to the player's actions.</summary>
    private static bool Key(string key, bool down)
    {
        switch (key)
        {
            case "e":
            case "space":
                KeyControl control = key == "e" ? Keyboard.current.eKey : Keyboard.current.spaceKey;
                if (down) control.Press();
                else control.Release();
                return true;
            case "a":
            case "left":
                return Action((p, c) => p.Move(c), down, new Vector2(-1f, 0f));
            case "d":
            case "right":
                return Action((p, c) => p.Move(c), down, new Vector2(1f, 0f));
            case "w":
                return Action((p, c) => p.Jump(c), down, 1f);
            case "escape":
                return Action((p, c) => p.Esc(c), down, 1f);
            case "r":
                return Action((p, c) => p.ShowPaper(c), down, 1f);
        }
        return false;
    }

    /// <summary>As PlayerInput does: started and performed on the press, canceled on the release.</summary>
    private static bool Action(Action<PlayerControl, InputAction.CallbackContext> action, bool down, object value)
    {
        PlayerControl player = PlayerControl.Instance;
        if (player == null) return true;
        if (down)
        {
            action(player, new InputAction.CallbackContext(InputActionPhase.Started, value));
            action(player, new InputAction.CallbackContext(InputActionPhase.Performed, value));
        }
        else action(player, new InputAction.CallbackContext(InputActionPhase.Canceled));
        return true;
    }
}
