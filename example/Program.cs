// The host: starts the game at build index 0, reads typed commands one a line and prints what
// the screen would show. --no-ads starts it as on a platform without ad support.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from the console: each command runs the matching engine step, and state is read
/// back from the live scene objects.
/// </summary>
public static class Program
{
    const string Usage = "commands: click NAME, key space|escape, wait SECONDS, show, quit";

    public static void Main(string[] args)
    {
        // This is set before Scenes.Start so the game starts already seeing no ad support.
        if (args.Contains("--no-ads")) Advertisement.isSupported = false;
        Scenes.Start();
        // One frame lets the first scene's objects start before its name is printed.
        Engine.Frame();
        Console.WriteLine($"Scene: {SceneManager.GetActiveScene().name} ({Usage})");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") Do(line);
    }

    public static void Do(string line)
    {
        // The split is at the first space only, so "click A B" gives the argument "A B" and names
        // with spaces still match.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click": Click(arg); break;
            // Any other key name fails the when clause and falls through to the default message.
            case "key" when arg == "space" || arg == "escape":
                Engine.PressKey(arg);
                Frame();
                break;
            // Invariant culture makes "0.5" parse the same in every locale; text that does not
            // parse and negative numbers fall through to the default message.
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0:
                Engine.Run(seconds);
                break;
            case "show": Show(); break;
            case "": break;
            default: Console.WriteLine($"not understood: {line.Trim()} ({Usage})"); break;
        }
    }

    // Taps the active button of that name, or whose text reads it (a level button by its number).
    public static void Click(string name)
    {
        // The first button whose object name or child Text equals the argument wins; a button
        // without a Text child gives null and so matches by name only.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>()
            .FirstOrDefault(b => b.name == name || b.GetComponentInChildren<Text>()?.text == name);
        if (button == null) Console.WriteLine($"no button {name} on the screen");
        else if (!button.interactable) Console.WriteLine($"{name} is not interactable");
        else
        {
            // The frame after the handler lets a scene load or other result settle before the next
            // command.
            button.onClick.Invoke();
            Frame();
        }
    }

    // One frame, and one more after a scene load so that the new scene has started.
    static void Frame()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        Engine.Frame();
        if (SceneManager.GetActiveScene().buildIndex != scene) Engine.Frame();
    }

    static void Show()
    {
        Console.WriteLine($"Scene: {SceneManager.GetActiveScene().name}");
        // Only root objects start a walk, and the recursive overload prints their descendants.
        foreach (GameObject g in Engine.ActiveObjects().Where(g => g.transform.parent == null)) Show(g, 1);
    }

    static void Show(GameObject g, int depth)
    {
        // Each level indents two more spaces, so roots at depth 1 get two.
        string line = new string(' ', 2 * depth) + $"{g.name} {g.transform.position}";
        if (g.transform.eulerAngles.z != 0) line += $" rotation={g.transform.eulerAngles.z:0.#}";
        if (g.GetComponent<Text>() is Text text) line += $" text=\"{text.text}\"";
        // An Image's sprite is used first, and a SpriteRenderer's only when the Image has none.
        if ((g.GetComponent<Image>()?.sprite ?? g.GetComponent<SpriteRenderer>()?.sprite) is Sprite sprite) line += $" sprite={sprite.name}";
        if (g.GetComponent<Image>() is Image image && image.color.a < 1) line += $" alpha={image.color.a:0.##}";
        if (g.GetComponent<Slider>() is Slider slider) line += $" value={slider.value:0.##}";
        if (g.GetComponent<Button>() is Button button && !button.interactable) line += " not interactable";
        Console.WriteLine(line);
        foreach (Transform child in g.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
    }
}
