// The start: builds the levels in code, as a scene would, and plays them from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds two levels in code by registering builder methods, loads level1, then runs the engine
/// from text commands: one line in, one status line out. Each command holds the chosen input axes,
/// advances the engine a number of fixed steps, and reports the active scene, the player's
/// position, velocity and sprite name, and the camera position. Start must run before Command,
/// because Command looks up the player and camera objects that a builder made.
/// </summary>
public static class Program
{
    const int ground = 6, wall = 7;
    /// <summary>
    /// Maps each command word to the axis it sets and the value held on it; left and right share
    /// Horizontal, so when both are given the later word wins.
    /// </summary>
    static Dictionary<string, (string, float)> inputs = new()
    {
        ["left"] = ("Horizontal", -1), ["right"] = ("Horizontal", 1), ["jump"] = ("Jump", 1), ["dash"] = ("Dash", 1), ["reset"] = ("Reset cannon", 1)
    };

    public static void Main()
    {
        // Makes the "0.00" formats in Command print a dot as the decimal separator on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static void Start()
    {
        SceneManager.builders["level1"] = level1;
        SceneManager.builders["level2"] = level2;
        // LoadScene only records the name. The following Step loads the scene at its end, clearing
        // the engine and then running the builder, so the objects exist once Start returns but
        // their scripts first run on the next step. A second Start rebuilds level1 from nothing.
        SceneManager.LoadScene("level1");
        Engine.Step();
    }

    public static string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A command is a non-negative step count followed only by known words; anything else
        // returns the usage text and steps nothing, while "0" just reports the state.
        if (words.Length == 0 || !int.TryParse(words[0], out int steps) || steps < 0 || !words.Skip(1).All(inputs.ContainsKey))
        {
            return "command: <steps> [left|right] [jump] [dash] [reset]";
        }
        // Inputs are held only for this command's steps. For example, "10 left jump" holds
        // Horizontal at -1 and Jump at 1 for 10 steps, and the next command starts from no input.
        Input.axes.Clear();
        foreach (var word in words.Skip(1))
        {
            Input.axes[inputs[word].Item1] = inputs[word].Item2;
        }
        for (int i = 0; i < steps; i++)
        {
            Engine.Step();
        }
        var player = GameObject.Find("player");
        var p = player.transform.position;
        var v = player.GetComponent<Rigidbody2D>().velocity;
        var c = GameObject.Find("camera").transform.position;
        return $"{SceneManager.GetActiveScene().name} player {p.x:0.00} {p.y:0.00} velocity {v.x:0.00} {v.y:0.00} sprite {player.GetComponent<SpriteRenderer>().sprite.name} camera {c.x:0.00} {c.y:0.00} {c.z:0.00}";
    }

    static GameObject box(string name, float x, float y, float width, float height, int layer = 0, bool trigger = false)
    {
        var o = new GameObject(name) { layer = layer };
        o.transform.position = new Vector3(x, y, 0);
        var collider = o.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return o;
    }

    /// <summary>
    /// The reflection line fills a public field named player where the type declares one, so the
    /// player object must already exist when this runs.
    /// </summary>
    static T script<T>(GameObject o, bool kinematic = false) where T : MonoBehaviour, new()
    {
        if (kinematic)
        {
            o.AddComponent<Rigidbody2D>().isKinematic = true;
        }
        var s = o.AddComponent<T>();
        typeof(T).GetField("player")?.SetValue(s, GameObject.Find("player"));
        return s;
    }

    static moveingplatform platform(string name, float x, float y, string direction, bool passivemove)
    {
        var mp = script<moveingplatform>(box(name, x, y, 3, 0.5f, ground), true);
        mp.direction = direction;
        mp.speed = 1;
        mp.whenturnaround = 2;
        mp.passivemove = passivemove;
        return mp;
    }

    /// <summary>
    /// The base of both levels: ground spanning x -15 to 65 with its top at y 0, the player resting
    /// on it at y 0.5, the movement script and a camera.
    /// </summary>
    static void level2()
    {
        box("ground", 25, -0.5f, 80, 1, ground);
        var player = box("player", 0, 0.5f, 1, 1);
        player.AddComponent<Rigidbody2D>();
        var incannon = new Sprite { name = "incannon" };
        player.AddComponent<SpriteRenderer>().sprite = incannon;
        var prefab = box("resetcannon", 0, 0, 1, 1, 0, true);
        prefab.AddComponent<resetcannon>();
        UnityEngine.Object.Destroy(prefab); // a prefab, kept out of play
        var bm = player.AddComponent<bettermovement>();
        bm.speed = 5;
        bm.jumpHeight = 10;
        bm.incannonpic = incannon;
        bm.outofcannon = new Sprite { name = "outofcannon" };
        bm.resetcannon = prefab;
        foreach (var (field, layer) in new[] { ("jumpableGround", ground), ("walljumpableGround", wall) })
        {
            // These masks are non-public fields, so they are set by reflection; the casts give 64
            // and 128, the bits for layers 6 and 7.
            typeof(bettermovement).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bm, (LayerMask)(1 << layer));
        }
        script<camera>(new GameObject("camera"));
    }

    /// <summary>
    /// Building level2 first makes "player" exist before script looks it up; the course runs along
    /// x from -5 to the exit at 60, which loads level2.
    /// </summary>
    static void level1()
    {
        level2();
        script<killplayer>(box("killplayer", -5, 0.5f, 1, 1, 0, true));
        script<conveyor>(box("conveyor", 5, -0.25f, 4, 0.5f, ground)).leftorright = 2;
        script<jumpmodplat>(box("jumpmodplat", 12, -0.25f, 4, 0.5f, ground)).newjumpforce = 15;
        script<fallingplat>(box("fallingplat", 20, 2.25f, 4, 0.5f, ground), true).tilemap = GameObject.Find("ground");
        box("wall", 30.5f, 9, 1, 12, wall);
        var started = platform("startedplatform", 44, 6, "right", false);
        // The trigger sits on the ground under the started platform, both at x 44.
        script<startmovement>(box("startmovement", 44, 0.5f, 1, 1, 0, true)).thingtomove = started.gameObject;
        platform("passiveplatform", 48, 6, "up", true);
        platform("liftplatform", 53.5f, 1.75f, "up", false).speed = 2;
        script<exitlevel>(box("exitlevel", 60, 0.5f, 1, 1, 0, true)).nextlvl = "level2";
    }
}
