// The host: registers the scenes, loads the title and plays it by the commands read from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Registers the scene builders, loads build index 0 and runs one frame, then hands each line of
// standard input to Commands.Do until a script requests quit or input ends. Only key, click and
// wait run frames, so a scene loaded by a pressed button appears at the next of those. Press and
// type act on scene objects at once, and mouse only sets the pointer for later frames.
Scenes.Register();
Engine.Load(0);
// Load has already woken the active scripts; this frame gives them Start and a first Update before
// the first prompt.
Engine.Step();
Console.WriteLine(Commands.Help);
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null) Commands.Do(line);

/// <summary>A player's input, one command a line.</summary>
public static class Commands
{
    public const string Help = "commands: press NAME, type TEXT, key Space|G, mouse X Y, click, wait SECONDS, show";

    public static void Do(string line)
    {
        // Splits at the first space only: "type hello world" gives "type" and rest "hello world",
        // and a bare "show" leaves rest empty.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "press":
                // Find sees only active objects, so a button under an inactive panel reports as
                // missing. A button that is found but not interactable is ignored without a
                // message.
                Button button = GameObject.Find(rest)?.GetComponent<Button>();
                if (button == null) Console.WriteLine("no button " + rest);
                else if (button.interactable) button.onClick.Invoke();
                break;
            case "type":
                // The field is found only while it and its parents are active, and its text is set
                // without running a frame.
                Text input = GameObject.Find(Scenes.InputField)?.GetComponent<Text>();
                if (input == null) Console.WriteLine("no field to type in");
                else input.text = rest;
                break;
            case "key":
                // Names match case-insensitively, so "key space" works. A name outside KeyCode
                // makes Enum.Parse throw, and nothing in the loop catches it.
                Engine.Key(Enum.Parse<KeyCode>(rest, true));
                Engine.Step();
                break;
            case "mouse":
                string[] xy = rest.Split(' ');
                // The position counts only from the next frame that runs.
                Engine.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                break;
            case "click":
                Engine.Click();
                // Step clears the click flag at its end, so a click counts for exactly this one
                // frame.
                Engine.Step();
                break;
            case "wait":
                // The time is rounded to whole frames: "wait 1" runs 60 steps and "wait 0.001"
                // runs none.
                Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "show":
                foreach (GameObject root in Engine.Roots) Show(root.transform, 0);
                break;
            default:
                // An empty line lands here too, since its first word is empty.
                Console.WriteLine(Help);
                break;
        }
    }

    /// <summary>Each active object that would be drawn, with what it shows.</summary>
    static void Show(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        // An inactive object hides its whole subtree.
        if (!go.activeSelf) return;
        string shown = string.Empty;
        if (go.GetComponent<Camera>() != null) shown += " camera at " + t.position;
        if (go.GetComponent<CanvasGroup>() != null) shown += $" alpha {go.GetComponent<CanvasGroup>().alpha:F2}";
        if (go.GetComponent<SpriteRenderer>() != null) shown += " sprite " + go.GetComponent<SpriteRenderer>().sprite;
        if (go.GetComponent<Image>() is Image image) shown += $" image {image.color} fill {image.fillAmount:F2} {image.sprite}";
        if (go.GetComponent<Button>() != null) shown += go.GetComponent<Button>().interactable ? " [button]" : " [button, disabled]";
        if (go.GetComponent<Text>() != null) shown += " \"" + go.GetComponent<Text>().text + "\"";
        // An object with none of the components above is not printed, but its children still are,
        // indented two spaces per level.
        if (shown.Length > 0) Console.WriteLine($"{new string(' ', depth * 2)}{go.name} {t.localPosition}:{shown}");
        foreach (Transform child in t) Show(child, depth + 1);
    }
}
