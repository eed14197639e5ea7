// The host that does Unity's part: it registers the scene, loads it and plays it through typed
// commands, printing what Debug.Log prints as it happens.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The root names of the five screens. Show prints a name only when Find sees that object
    /// active, so the list shows which screens are open.
    /// </summary>
    static readonly string[] Screens = { "MainScreen", "ShopScreen", "ReviveScreen", "GameOverScreen", "LevelCompletScreen" };

    /// <summary>
    /// The build runs inside LoadScene, which then wakes the active objects. The single Frame
    /// afterwards gives every script its Start.
    /// </summary>
    public static void Start()
    {
        Engine.AddScene(0, "Game", Scene.Build);
        Engine.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// Inactive objects, and objects under an inactive parent, are skipped. Among several active
    /// objects of one name, the first in creation order wins.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    /// <summary>
    /// Taps the object at its screen point: objects under Canvas sit at pixels, world objects are
    /// seen through the main camera.
    /// </summary>
    public static bool Click(string name)
    {
        GameObject target = Find(name);
        if (target == null)
            return false;
        Vector3 point = target.transform.position;
        Transform root = target.transform;
        // Climbs to the top of the hierarchy. Only objects whose root is named Canvas are taken as
        // already placed in pixels.
        while (root.parent != null)
            root = root.parent;
        if (root.name != "Canvas")
        {
            Camera cam = Camera.main;
            Vector3 c = cam.transform.position;
            // With the scene's orthographic size of 10 and a screen 1920 pixels high this is 96
            // pixels per unit, so an object 2 units right of the camera lands 192 pixels right of
            // the screen's middle.
            float pixelsPerUnit = Screen.height / (2 * cam.orthographicSize);
            point = new Vector3(Screen.width / 2 + (point.x - c.x) * pixelsPerUnit, Screen.height / 2 + (point.y - c.y) * pixelsPerUnit);
        }
        // Two frames are needed. The Engine presses the target on the first and releases it on the
        // second, which fires a Button's onClick or the object's OnMouseUpAsButton.
        Engine.Tap(point, target);
        Engine.Frame();
        Engine.Frame();
        return true;
    }

    public static void Tap(float x, float y)
    {
        // There is no target, so nothing is pressed or clicked. Scripts see only
        // Input.mousePosition and the press, for this one frame.
        Engine.Tap(new Vector3(x, y), null);
        Engine.Frame();
    }

    static void Show()
    {
        foreach (string screen in Screens.Where(s => Find(s) != null))
            Console.WriteLine("screen: " + screen);
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            if (go.GetComponent<Text>() is Text text)
                Console.WriteLine(go.name + ": " + text.text);
            if (go.GetComponent<Button>() is Button button)
                Console.WriteLine(go.name + ": " + (button.interactable ? "on" : "off"));
        }
        // The three hearts are built inactive, so this counts only those switched on since.
        Console.WriteLine("hearts: " + Engine.Objects.Count(o => o.name == "Heart" && o.activeInHierarchy));
        Console.WriteLine("progress: " + GameManagerScript._instance.Progress.fillAmount.ToString("0.000", CultureInfo.InvariantCulture));
        Console.WriteLine("player x: " + GameManagerScript._instance.Player.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture));
    }

    public static void Main(string[] args)
    {
        // Prefs are loaded before the scene starts, so the scripts' Awake sees them. They are
        // saved only when input ends or quit is typed.
        string prefs = args.Length > 0 ? args[0] : "playerprefs.txt";
        PlayerPrefs.Load(prefs);
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Extra spaces are dropped, so "click  Play" still gives two words, and a blank line
            // does nothing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // Each command needs its exact word count; anything else, such as tap with one number,
            // prints the help line. A bare tap hits the screen's middle, and wait runs seconds ×
            // 60 frames rounded, so wait 1 is 60 frames.
            if (words[0] == "click" && words.Length == 2)
            {
                if (!Click(words[1]))
                    Console.WriteLine("no active object is named " + words[1]);
            }
            else if (words[0] == "tap" && words.Length == 3)
                Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
            else if (words[0] == "tap" && words.Length == 1)
                Tap(Screen.width / 2f, Screen.height / 2f);
            else if (words[0] == "wait" && words.Length == 2)
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (words[0] == "show")
                Show();
            else
                Console.WriteLine("commands: click NAME, tap [X Y], wait SECONDS, show, quit");
        }
        PlayerPrefs.Save(prefs);
    }
}
