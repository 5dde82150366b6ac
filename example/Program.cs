using System;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the game as the engine would: registers the scenes, loads "MainMenu", then reads one
/// input line at a time and prints one status line after each.
/// Lines: "axis NAME VALUE", "press NAME", "release NAME", "mouse X Y", "click" / "unclick"
/// (mouse button 0), "frames N", "seconds S".
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("MainMenu");
        Player.RunFrames(1);
        Console.WriteLine(Status());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            switch (words[0])
            {
                case "axis": Input.SetAxis(words[1], Number(words[2])); break;
                case "press": Input.SetButton(words[1], true); break;
                case "release": Input.SetButton(words[1], false); break;
                case "mouse": Input.SetMousePosition(new Vector3(Number(words[1]), Number(words[2]), 0)); break;
                case "click": Input.SetMouseButton(0, true); break;
                case "unclick": Input.SetMouseButton(0, false); break;
                case "frames": Player.RunFrames((int)Number(words[1])); break;
                case "seconds": Player.RunSeconds(Number(words[1])); break;
                default: Console.WriteLine("unknown input: " + line); continue;
            }
            Console.WriteLine(Status());
        }
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Scene, player position and health, and what the HUD shows.
    /// </summary>
    public static string Status()
    {
        var status = "scene=" + Application.loadedLevelName;
        var config = Object.FindObjectOfType<UnityAdapter.Args.ApplicationCoreConfig>();
        var player = config ? Facade.Implementation.Facade.Instance.PlayerCharacterInstance : null;
        if (player != null && player.CharacterGameObject)
        {
            var p = player.CharacterTransform.position;
            status += string.Format(CultureInfo.InvariantCulture, " player=({0:0.00}, {1:0.00}) health={2}/{3}{4}",
                p.x, p.y, player.CharacterHealthProperty.Health, player.CharacterHealthProperty.MaxHealth,
                player.CharacterGameObject.activeSelf ? "" : " dead");
        }
        var healthBar = Object.FindObjectOfType<UIFilledSprite>();
        if (healthBar)
        {
            status += string.Format(CultureInfo.InvariantCulture, " healthbar={0:0.00}", healthBar.fillAmount);
        }
        var label = Object.FindObjectOfType<UILabel>();
        if (label && !string.IsNullOrEmpty(label.text))
        {
            status += " weapon=\"" + label.text.Replace("\n", " ") + "\"";
        }
        return status;
    }
}
