// The start: it does the engine's part. Each scene's objects are built as the scene loads, Inicio
// loads first, and each typed line becomes a button press, a key, game time or a collision:
//   HANDLER   presses the button wired to that public handler, e.g. onStart, goDer, doSnow
//   esc       presses Escape for one frame
//   wait S    lets S seconds of game time pass, frame by frame
//   hit NAME  has the bike touch the active object NAME, a checkpoint or the limit
// After each line it prints what a player would see and hear.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float frame = 0.02f;

    static readonly Type[] race = { typeof(GameController), typeof(UIController), typeof(CheckPointsController) };

    static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>
    {
        ["Inicio"] = new[] { typeof(InicioController) },
        ["Menu"] = new[] { typeof(MenuController) },
        ["Controls"] = new[] { typeof(ControlsController) },
        ["Settings"] = new[] { typeof(SettsController) },
        ["Bikes"] = new[] { typeof(RidersController), typeof(AdMobVideoRewardScript) },
        ["Level"] = new[] { typeof(ModeController) },
        ["Game1"] = race,
        ["Game2"] = race,
        ["Game3"] = race,
    };

    /// <summary>
    /// The panels that a scene starts with hidden.
    /// </summary>
    static readonly string[] hidden = { "PauseMenu", "GameOverMenu", "GameClearedMenu" };

    static Program() => SceneManager.sceneLoaded += Build;

    public static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
            Do(line);
    }

    public static void Start()
    {
        SceneManager.LoadScene("Inicio");
        Show();
    }

    public static void Do(string line)
    {
        var words = line.Trim().Split(' ', 2);
        var argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "":
                return;
            case "esc":
                Engine.Frame(frame, KeyCode.Escape);
                break;
            case "wait":
                Wait(argument);
                break;
            case "hit":
                Hit(argument);
                break;
            default:
                Press(words[0]);
                break;
        }
        Show();
    }

    /// <summary>
    /// The scene's scripts, each on its own object, with an object made for each public field and
    /// wired to it. The bike is named after the chosen rider; art is a sprite named after its field.
    /// </summary>
    static void Build(Scene scene)
    {
        if (!scenes.TryGetValue(scene.name, out var types))
            return;
        foreach (var type in types)
        {
            var gameObject = type == typeof(CheckPointsController) ? Touchable("Bike" + GlobalVars.riderElegido)
                : new GameObject(type == typeof(AdMobVideoRewardScript) ? "AdMobVideoReward" : type.Name);
            var script = gameObject.AddComponent(type);
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                field.SetValue(script, Make(field.FieldType, field.Name));
        }
        if (types == race)
            Touchable("Limit").tag = "Limit";
    }

    static object Make(Type type, string name)
    {
        if (type == typeof(Sprite))
            return new Sprite { name = name };
        if (type == typeof(GameObject[]))
            return new[] { Touchable("CheckPoint1"), Touchable("CheckPoint2"), Touchable("CheckPoint3") };
        if (type == typeof(UIController))
            return GameObject.Find(nameof(UIController)).GetComponent<UIController>();
        var gameObject = new GameObject(name);
        gameObject.SetActive(!hidden.Contains(name));
        return type == typeof(GameObject) ? gameObject : gameObject.AddComponent(type);
    }

    static GameObject Touchable(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.AddComponent<Collider>();
        return gameObject;
    }

    static void Press(string handler)
    {
        var button = SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.activeSelf)
            .FirstOrDefault(g => g.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod(handler,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes) != null));
        if (button == null)
            Console.WriteLine($"Nothing here answers {handler}.");
        else
            button.SendMessage(handler);
    }

    static void Wait(string seconds)
    {
        if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) || s < 0)
        {
            Console.WriteLine("wait takes a number of seconds, e.g. wait 2.5");
            return;
        }
        for (var i = Math.Round(s / frame); i > 0; i--)
            Engine.Frame(frame);
    }

    static void Hit(string name)
    {
        var bike = GameObject.Find("Bike" + GlobalVars.riderElegido);
        var other = GameObject.Find(name)?.GetComponent<Collider>();
        if (bike == null || other == null)
            Console.WriteLine($"The bike can't touch '{name}' here.");
        else
            bike.SendMessage("OnTriggerEnter", other);
    }

    static void Show()
    {
        var scene = SceneManager.GetActiveScene();
        var seen = scene.GetRootGameObjects().Where(g => g.activeSelf).Select(Describe);
        Console.WriteLine($"[{scene.name}] {string.Join(", ", seen)}{(AudioListener.pause ? " | audio paused" : "")}");
    }

    static string Describe(GameObject g) =>
        g.GetComponent<Text>() is Text text ? $"{g.name} \"{text.text}\""
        : g.GetComponent<Image>() is Image image ? $"{g.name}: {image.sprite?.name}"
        : g.GetComponent<AudioSource>() is AudioSource music ? $"{g.name}: {(music.isPlaying ? "playing" : "silent")}"
        : g.name;
}
