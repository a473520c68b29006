// The start: does the engine's and scene files' part: lays out the scenes and plays typed turns.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Loads the scene whose build index is the first argument, 0 by default, then plays one turn
    /// per line read from standard input and prints that turn's report.
    /// </summary>
    public static void Main(string[] args)
    {
        // int.Parse throws on an argument that is not a whole number.
        Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        // Application.quitting is checked before each read, so no more input is read after a turn
        // that quits.
        for (string line; !Application.quitting && (line = Console.ReadLine()) != null;)
            Console.WriteLine(Turn(line));
    }

    public static void Start(int buildIndex)
    {
        // Entries are in build order, so index 0 is the menu, and 1 and 2 are two copies of the
        // same Level layout. The list is replaced on every call, which lets a scene be started
        // again from scratch.
        SceneManager.scenes = new() { ("menu", Menu), ("level1", Level), ("level2", Level) };
        SceneManager.LoadScene(buildIndex);
        // LoadScene only records the index. Apply clears all objects, lays out the scene and sends
        // Start now, so the first turn already finds the scene's objects. An index outside the
        // list is reported on the error stream and loads nothing.
        SceneManager.Apply();
    }

    // A turn: [frames] [left|right] [keys pressed in the first frame] [buttons: scripts' public methods].
    public static string Turn(string line)
    {
        // Split() breaks on whitespace, so an empty line gives one empty word. A leading whole
        // number is the frame count, else one frame is played: "10 left" gives 10 frames and the
        // word "left".
        var words = line.Split().ToList();
        if (int.TryParse(words.FirstOrDefault(), out var frames)) words.RemoveAt(0);
        else frames = 1;
        // When both words are given, left wins, and the axis holds for every frame of the turn.
        Input.horizontal = words.Contains("left") ? -1 : words.Contains("right") ? 1 : 0;
        foreach (var word in words)
        {
            // Parsing ignores case, so "space" and "leftshift" press Space and LeftShift.
            if (Enum.TryParse(word, true, out KeyCode key)) Input.down.Add(key);
            // Each word is also tried, with case, as the name of a public method on every script,
            // called with no arguments before any frame runs. The array is a copy, so objects made
            // or removed by a call don't disturb the loop.
            foreach (var script in Object.FindObjectsOfType<MonoBehaviour>()) script.GetType().GetMethod(word)?.Invoke(script, null);
        }
        // Pressed keys are cleared after the first frame only; with a count of 0 no frame runs,
        // and they stay for the next turn.
        for (int i = 0; i < frames; i++, Input.down.Clear()) Engine.Frame();
        if (Application.quitting) return "quit";
        var report = $"{SceneManager.GetActiveScene().name} t={Time.time:0.00}";
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) report += $" | {body.gameObject.name} {body.transform.position} v{body.velocity}";
        foreach (var player in Object.FindObjectsOfType<charactercon>()) report += $" | bat {player.bat} jumps {player.jumps} speed {player.speed}";
        foreach (var text in Object.FindObjectsOfType<Text>()) report += $" | timer {text.text}";
        foreach (var menu in Object.FindObjectsOfType<pausemenu>()) report += $" | paused {menu.pausemenuUI.activeSelf}";
        // Only objects copied by Instantiate end in "(Clone)", so this lists what scripts made
        // during play.
        return report + " | made:" + string.Concat(Engine.objects.Where(o => o.name.EndsWith("(Clone)")).Select(o => $" {o.name}"));
    }

    /// <summary>
    /// The default y of .5 with height 1 puts a box's bottom at 0, the top of the ground boxes laid
    /// at y -.5.
    /// </summary>
    static GameObject Box(string name, float x, float y = .5f, float width = 1, float height = 1, bool isTrigger = true, int layer = 0, string tag = "Untagged")
    {
        var box = new GameObject(name) { layer = layer, tag = tag };
        box.transform.position = new(x, y);
        var collider = box.AddComponent<Collider2D>();
        collider.size = new(width, height);
        collider.isTrigger = isTrigger;
        return box;
    }

    static Transform Child(Component parent, string name, float x, float y)
    {
        var child = new GameObject(name).transform;
        child.parent = parent.transform;
        child.localPosition = new(x, y);
        return child;
    }

    /// <summary>
    /// The body stands at x 0 on the ground as a solid box, and the script is added last, with its
    /// other components already on it.
    /// </summary>
    static T Body<T>(string name) where T : Component, new()
    {
        var body = Box(name, 0, isTrigger: false);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        return body.AddComponent<T>();
    }

    /// <summary>
    /// The ground mask 1 &lt;&lt; 8 selects layer 8, the ground's layer, and the check point sits
    /// .5 below the walker's centre, at its feet.
    /// </summary>
    static void Menu()
    {
        Box("ground", 0, -.5f, 20, 1, false, 8);
        Box("goal", 5, tag: "nextlvl");
        var walker = Body<moveinmain>("walker");
        (walker.speed, walker.checkrad, walker.theground) = (5, .05f, 1 << 8);
        walker.groundcheck = Child(walker, "groundcheck", 0, -.5f);
        walker.anim = walker.GetComponent<Animator>();
        new GameObject("buttons").AddComponent<playandquit>();
    }

    static void Level()
    {
        // The two grounds span -20 to 8 and 12 to 30. The pit trigger, x 8 to 12 and y -10 to 0,
        // fills the gap between them.
        Box("ground", -6, -.5f, 28, 1, false, 8);
        Box("ground", 21, -.5f, 18, 1, false, 8);
        Box("pit", 10, -5, 4, 10, tag: "rp");
        Box("sticky", 3, layer: 11);
        Box("grave", 6, tag: "rip");
        Box("exit", 15, tag: "nextlvl");
        // Pad, spikes and sticky box use layers 10, 9 and 11, and each of the player's masks set
        // below selects one of these bits.
        Box("pad", -3, layer: 10);
        Box("spikes", -9, layer: 9);
        var player = Body<charactercon>("player");
        (player.speed, player.jumpforce, player.downforce, player.dashspeed, player.checkrad) = (5, 5, 8, 1000, .05f);
        player.groundcheck = Child(player, "groundcheck", 0, -.5f);
        player.mid = Child(player, "mid", 0, 0);
        player.spawn = Child(player, "spawn", -.6f, 0);
        (player.theground, player.traps, player.batter, player.sticky) = (1 << 8, 1 << 9, 1 << 10, 1 << 11);
        player.anim = player.GetComponent<Animator>();
        player.battery = new GameObject("gauge").AddComponent<Slider>();
        player.batterr = Box("battery", -6, tag: "bat");
        (player.part, player.jumppart, player.rip, player.orbl) = (new("part"), new("jumppart"), new("rip"), Box("orbl", 0));
        player.orbl.AddComponent<Rigidbody2D>();
        // Destroy only takes it off the scene list, so it is neither moved nor found, yet
        // Instantiate can still copy it with its Rigidbody2D.
        Object.Destroy(player.orbl); // a prefab, out of the scene
        new GameObject("pausemenu").AddComponent<pausemenu>().pausemenuUI = new GameObject("panel");
        new GameObject("timer").AddComponent<timer>().timertxt = new GameObject("text").AddComponent<Text>();
    }
}
