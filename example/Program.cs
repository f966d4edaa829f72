using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's start: plays the engine's part with the Unity stand-in. It loads the title scene and
/// runs frames of 1/60 s, reading one input a line, `seconds action`: key, click, left, right or
/// move X Y. With the argument `inventory` it runs the inventory example instead.
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 60f;

    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "inventory")
        {
            InventoryExample.Run();
            return;
        }
        Scenes.Register();
        SceneManager.LoadScene("TitleScene");
        Play(Console.In);
    }

    public static void Play(TextReader input)
    {
        for (string line; (line = input.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            RunUntil(float.Parse(words[0], CultureInfo.InvariantCulture));
            Apply(words[1..]);
        }
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Runs frames up to the given time, telling where the credits are twice a second.
    /// </summary>
    public static void RunUntil(float seconds)
    {
        while (Time.time < seconds - FrameTime / 2)
        {
            Engine.Frame(FrameTime);
            if (Scenes.Credit != null && Scenes.Credit.gameObject.activeInHierarchy && Math.Round(Time.time * 60) % 30 == 0)
            {
                Debug.Log("credits at " + Scenes.Credit.anchoredPosition);
            }
        }
    }

    /// <summary>
    /// One input for the next frame; a click presses every Button shown.
    /// </summary>
    public static void Apply(params string[] action)
    {
        switch (action.Length > 0 ? action[0] : "")
        {
            case "key": Engine.PressKey(KeyCode.Space); break;
            case "left": Engine.PressMouse(0); break;
            case "right": Engine.PressMouse(1); break;
            case "move":
                Engine.MovePointer(new Vector3(float.Parse(action[1], CultureInfo.InvariantCulture), float.Parse(action[2], CultureInfo.InvariantCulture)));
                break;
            case "click":
                foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>(false))
                {
                    button.onClick.Invoke();
                }
                break;
        }
    }
}
