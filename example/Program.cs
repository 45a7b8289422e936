// The host's part: Unity would load the scene files, run the frame loop and read the devices. Here
// the scenes are built in code (Scenes.cs) and the player's input comes as lines on stdin:
// wait SECONDS | press NAME | release NAME | axis NAME VALUE | mouse X Y | click LABEL |
// type NAME TEXT | hover NAME | unhover NAME | show. After wait and show the screen is printed.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.LoadScene("MainMenu");
        Host.Frame();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                Host.Wait(Number(args[0]));
                Show();
                break;
            case "show":
                Show();
                break;
            case "press":
            case "release":
                Input.SetButton(rest, words[0] == "press");
                break;
            case "axis":
                Input.SetAxisRaw(args[0], Number(args[1]));
                break;
            case "mouse":
                Input.SetMousePosition(new Vector3(Number(args[0]), Number(args[1]), 0));
                break;
            case "click":
                Button button = Find<Button>(rest, b => b.GetComponentInChildren<Text>()?.text == rest);
                button?.onClick.Invoke();
                break;
            case "type":
                InputField field = Find<InputField>(args[0], f => false);
                if (field)
                {
                    field.text = rest.Substring(args[0].Length).Trim();
                }
                break;
            case "hover":
            case "unhover":
                TooltipElement element = Find<TooltipElement>(rest, e => false);
                PointerEventData pointer = new PointerEventData(EventSystem.current);
                if (words[0] == "hover")
                {
                    element?.OnPointerEnter(pointer);
                }
                else
                {
                    element?.OnPointerExit(pointer);
                }
                break;
            case "":
                break;
            default:
                Console.Error.WriteLine("Unknown command: " + line);
                break;
        }
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>An active component by its object's name, or the first that fits the other test.</summary>
    private static T Find<T>(string name, Func<T, bool> fits) where T : Behaviour
    {
        T[] all = UnityEngine.Object.FindObjectsOfType<T>();
        T found = all.FirstOrDefault(c => c.name == name) ?? all.FirstOrDefault(fits);
        if (!found)
        {
            Console.Error.WriteLine("Not found: " + name);
        }
        return found;
    }

    /// <summary>The screen: the active scene, the active texts, the sliders and the sprites.</summary>
    public static void Show()
    {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
        {
            Console.WriteLine(text.name + ": " + text.text.Replace("\n", " | "));
        }
        foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            Console.WriteLine(slider.name + " " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        foreach (SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.enabled))
        {
            Console.WriteLine(sprite.name + " at " + sprite.transform.position);
        }
    }
}
