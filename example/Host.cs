// The example program plays the engine's host: it builds the game's scenes in code from the game's own
// components, steps frames, takes typed commands and prints what the screen shows. Art and sound are
// blank named placeholders; the sample lines and items are the example's own.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start clears the engine's objects and the screen list before each rebuild, but spots keeps
/// counting across calls.
/// </summary>
public static class Host
{
    /// <summary>
    /// Seconds per simulated frame; Run turns wait times into frame counts with it, e.g. 1.5 / 0.02
    /// = 75 frames.
    /// </summary>
    public const float Frame = 0.02f;

    /// <summary>
    /// Every object made through Screen, plus the name screen, in creation order; Print and the
    /// tests' Shown read it, and each scene builder clears it first.
    /// </summary>
    public static List<GameObject> screens = new List<GameObject>();

    /// <summary>
    /// Counter for Spot positions; it is never reset, so spots stay ten units apart even across
    /// repeated Start calls.
    /// </summary>
    private static int spots;

    public static void Main()
    {
        Start();
        string line;
        // Stops once a quit is requested or standard input ends, when ReadLine gives null.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// Registers the two boss scenes by name so a scene load can rebuild them at the end of a Step,
    /// then builds the main scene and runs one frame so active scripts get Start before the first
    /// command.
    /// </summary>
    public static void Start()
    {
        EngineLoop.Clear();
        Application.hasQuit = false;
        // Lambdas defer building until the scene is loaded; the number is the enemy's starting
        // health.
        SceneManager.scenes["BossFight1"] = () => BuildBossFight("BossFight1", 100);
        SceneManager.scenes["BossFight2"] = () => BuildBossFight("BossFight2", 150);
        BuildMain();
        EngineLoop.Step(Frame);
        Print();
    }

    /// <summary>Plays one command: click [NAME], tap [NAME], key KEY, button METHOD [ARG] or wait SECONDS.</summary>
    public static void Run(string line)
    {
        Console.WriteLine("> " + line);
        // RemoveEmptyEntries makes extra spaces harmless; an empty line gives no words, so
        // FirstOrDefault yields null and the default branch prints the help.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : null;
        // Every command except wait steps exactly one frame, and Step clears Input at the end of
        // that frame, so a click, tap or key lasts one frame.
        int frames = 1;

        switch (words.FirstOrDefault())
        {
            case "click":
                Input.mouseButton = true;
                Input.mousePosition = At(arg);
                break;
            case "tap":
                // The touch's phase is left at its default, Began.
                Input.touches.Add(new Touch { position = At(arg) });
                break;
            case "key":
                // Only None, Escape and Space exist; a missing or unknown name makes Enum.Parse
                // throw.
                Input.keyDown = Enum.Parse<KeyCode>(arg);
                break;
            case "button":
                // Takes the first component, in the order added, whose type has a public method of
                // that name, inherited ones included; if none has it, nothing is called but a
                // frame still runs.
                Component target = EngineLoop.components.FirstOrDefault(c => c.GetType().GetMethod(arg) != null);
                if (target != null)
                {
                    // Words after the method name go in as string arguments, so "button KeyPress
                    // A" calls KeyPress("A").
                    EngineLoop.Call(target, arg, words.Skip(2).ToArray());
                }
                break;
            case "wait":
                // Rounded to whole frames: 0.1 s is 5 frames, 1.5 s is 75, while 0.01 s gives
                // Round(0.5) = 0 under round-half-to-even, so nothing is stepped but the screen
                // still prints.
                frames = (int)Math.Round(float.Parse(arg) / Frame);
                break;
            // Unknown commands print the help and return without stepping or printing the screen.
            default:
                Console.WriteLine("commands: click [NAME], tap [NAME], key KEY, button METHOD [ARG], wait SECONDS");
                return;
        }

        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step(Frame);
        }
        Print();
    }

    /// <summary>The point of the active collider with that name, else an empty spot.</summary>
    public static Vector3 At(string name)
    {
        // Only colliders on active objects match, so a name used in several views finds the one in
        // the view now shown.
        Collider2D target = EngineLoop.components.OfType<Collider2D>()
            .FirstOrDefault(c => c.name == name && c.gameObject.activeInHierarchy);
        // No match, including the null name of a bare click or tap, gives (-100, -100), far from
        // every spot (all at y = 0 with 1 by 1 boxes), so the press lands on nothing.
        return target == null ? new Vector3(-100, -100, 0) : target.transform.position;
    }

    private static void Print()
    {
        // A screen hidden through its parent is left out, as is any text under a hidden screen.
        Console.WriteLine("  screen: " + string.Join(", ", screens.Where(s => s.activeInHierarchy).Select(s => s.name)));
        foreach (TextMeshProUGUI text in EngineLoop.components.OfType<TextMeshProUGUI>().Where(t => t.gameObject.activeInHierarchy))
        {
            Console.WriteLine("  " + text.name + ": " + text.text);
        }
    }

    /// <summary>
    /// Start and Update later run in this creation order, and the button command searches
    /// components in it too.
    /// </summary>
    private static void BuildMain()
    {
        screens.Clear();
        Add<Camera>("Main Camera");
        Add<ItemManager>("GameLayer");

        DiaManager manager = Add<DiaManager>("DiaManager");
        manager.DiaBox = Screen("DiaBox", null, true);
        manager.nameText = Add<TextMeshProUGUI>("DiaName", manager.DiaBox);
        manager.diaText = Add<TextMeshProUGUI>("DiaText", manager.DiaBox);
        manager.SpeakerImage = Add<Image>("Speaker", manager.DiaBox);
        manager.Letters = Enumerable.Range(1, 8).Select(n => Screen("Letter" + n, null, false)).ToArray();

        PlayerName player = Add<PlayerName>("NameScreen");
        // The name screen is the PlayerName object itself, not made through Screen, so it is
        // listed by hand and starts active.
        player.NameScene = player.gameObject;
        screens.Add(player.NameScene);
        player.playername = Add<TextMeshProUGUI>("Name", player.NameScene);
        player.inputText = Add<TMP_InputField>("NameInput", player.NameScene);

        IntroCutscene intro = Add<IntroCutscene>("IntroCutscene");
        player.IC = intro;
        intro.pn = player;
        intro.NameScene = player.NameScene;
        intro.manager = manager;
        intro.StoryScreen = player.storyScreen = Screen("StoryScreen", null, false);
        intro.bg = Add<Image>("Background", intro.StoryScreen);
        intro.chr = Add<Image>("Character", intro.StoryScreen);
        // DialogueScreen is active itself but shows only while its parent StoryScreen is.
        intro.DialogueScreen = Screen("DialogueScreen", intro.StoryScreen, true);
        intro.diaName = Add<TextMeshProUGUI>("SpeakerName", intro.DialogueScreen);
        intro.storyText = Add<TextMeshProUGUI>("StoryText", intro.DialogueScreen);
        intro.ScaryFace = Screen("ScaryFace", intro.StoryScreen, false);
        intro.fc = Add<FadeCamera>("Fade");
        intro.fc.overlay = intro.fc.gameObject.AddComponent<Image>();
        intro.music = intro.gameObject.AddComponent<AudioSource>();
        intro.sfx = intro.gameObject.AddComponent<AudioSource>();
        intro.songs = Placeholders<AudioClip>("song", 2);
        intro.clips = Placeholders<AudioClip>("clip", 5);
        intro.backgrounds = Placeholders<Sprite>("background", 5);
        intro.characters = Placeholders<Sprite>("character", 4);
        intro.Nervous = "Emi";
        intro.Stupid = "Kai";

        // Seven hidden views View0 to View6; views 0 and 4 get no spots.
        GameObject[] views = Enumerable.Range(0, 7).Select(n => Screen("View" + n, null, false)).ToArray();
        intro.InteractableBackgrounds = views;
        Spot("Forward", "Forward", views[1]);
        Talk(Spot("Desk", "Interactable", views[1]), "playername", 1, "My friend's journal is still on the desk.", "OpenLetter1", "I'll keep it for now.");
        Spot("Backward", "Backward", views[2]);
        Spot("Forward", "Forward", views[2]);
        // An item of -1 grants nothing, since Talk only sets non-negative indexes.
        Talk(Spot("Principals", "Right", views[2]), "Door", -1, "The principal's office is locked.");
        Spot("Classroom", "Right", views[2]);
        Talk(Spot("Bench", "Interactable", views[2]), "Janitor", 0, "Someone dropped a key by the office door.");
        Talk(Spot("Backward", "Backward", views[3]), "Sam", -1, "We can't leave yet, there's more to find.");
        Spot("Forward", "Forward", views[3]);
        Spot("Bathroom", "Left", views[3]);
        Spot("Library", "Left", views[3]);
        Talk(Spot("Locker", "Interactable", views[3]), "Kai", 3, "The locker combination is written inside the door.");
        Spot("Backward", "Backward", views[5]);
        Talk(Spot("Cabinet", "Interactable", views[5]), "Emi", 2, "Chemicals from the lab, locked away in here.");
        Talk(Spot("Report", "Interactable", views[5]), "Emi", 5, "Our friend's report, with a note from the principal.");
        Spot("Backward", "Backward", views[6]);
        Talk(Spot("Mirror", "Interactable", views[6]), "Sam", 4, "Half a ripped picture is stuck behind the mirror.");

        Add<NameController>("NameController");
        Add<QuitGameOnKeypress>("Quit");
    }

    /// <summary>
    /// Runs from the end of EngineLoop.Step right after Clear, so it fills an empty engine; its
    /// scripts get Start on the next Step.
    /// </summary>
    private static void BuildBossFight(string scene, int enemyHealth)
    {
        screens.Clear();
        Add<Camera>("Main Camera");
        BossBattle battle = Add<BossBattle>("BossBattle");
        battle.UI = Screen(scene, null, true);
        battle.Attack1 = Screen("Attack1", null, false);
        // GesturePoint sits under the hidden Attack1 screen, so At and Raycast find it only while
        // Attack1 is active.
        Spot("GesturePoint", "GesturePoint", battle.Attack1);
        // The health texts are root objects outside any screen, so they always print.
        battle.PlayerHealthNum = Add<TextMeshProUGUI>("PlayerHealth");
        battle.EnemyHealthNum = Add<TextMeshProUGUI>("EnemyHealth");
        battle.playerHealth = 100;
        battle.enemyHealth = enemyHealth;
        battle.bombs = 2;
        battle.HealingHealth = 20;
        battle.EnemyDamage = 25;
        Add<QuitGameOnKeypress>("Quit");
    }

    /// <summary>
    /// The GameObject constructor and AddComponent register with EngineLoop, so everything made
    /// here is seen by Step, At and Print.
    /// </summary>
    private static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return new GameObject(name, parent).AddComponent<T>();
    }

    private static GameObject Screen(string name, GameObject parent, bool active)
    {
        GameObject screen = new GameObject(name, parent);
        screen.SetActive(active);
        screens.Add(screen);
        return screen;
    }

    private static T[] Placeholders<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        return Enumerable.Range(1, count).Select(n => new T { name = name + n }).ToArray();
    }

    /// <summary>A box collider of its own place, so that clicks find it by name.</summary>
    private static Collider2D Spot(string name, string tag, GameObject view)
    {
        Collider2D spot = Add<Collider2D>(name, view);
        spot.tag = tag;
        // Spots go at x = 0, 10, 20 and so on, so no boxes overlap and a point at a spot's center
        // hits only that spot.
        spot.transform.position = new Vector3(spots++ * 10, 0, 0);
        return spot;
    }

    /// <summary>
    /// The Dialogue goes on the spot's own object, so the collider a click hits and its dialogue
    /// share a GameObject.
    /// </summary>
    private static void Talk(Collider2D spot, string speaker, int item, params string[] lines)
    {
        Dialogue dialogue = spot.gameObject.AddComponent<Dialogue>();
        dialogue.speakName = speaker;
        if (item >= 0)
        {
            dialogue.items[item] = true;
        }
        dialogue.sentences = lines;
        dialogue.character = new Sprite { name = speaker };
    }
}
