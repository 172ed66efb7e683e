// The host's part for the scripts in src/: builds the scene, runs it at 60 frames a second on
// the stand-in engine (stubs/UnityEngine) and plays the player's keyboard and mouse from an
// input file. It re-implements no game logic. The scripts run in the player's locale (LC_ALL or
// LANG); the input file and the shown lines write numbers with a period.
// Usage: Example CHART INPUT [TIMES]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

class Program
{
    /// <summary>
    /// Each button's renderer starts with this colour: 200/255 is about 0.784 per channel, which
    /// Show prints as 0.78.
    /// </summary>
    static Color grey = new Color(200f / 255f, 200f / 255f, 200f / 255f);

    /// <summary>
    /// The world position is set first and the parent is linked after, and the transform keeps that
    /// position as it is. A null parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0f);
        made.transform.parent = parent?.transform;
        return made;
    }

    static GameObject Button(string name, float y, GameObject menu)
    {
        GameObject button = Make(name, 0f, y, menu);
        // The collider keeps its default 1 by 1 box unless the caller resizes it, and
        // Physics.Raycast finds a button only through it. Light gets the same renderer that is
        // then tinted grey.
        button.AddComponent<BoxCollider>();
        button.AddComponent<Light>().spriteRenderer = button.AddComponent<SpriteRenderer>();
        button.GetComponent<SpriteRenderer>().color = grey;
        return button;
    }

    /// <summary>
    /// The templates sit at y 37 with the judgement line Yy at -3. note.Start sets noteY to Yy + 40
    /// = 37, so a clone falling 0.4 a frame reaches -3 after 100 frames. The constructors pass CID,
    /// 0 here, and ID 0 makes Update return at once, so templates stay put.
    /// </summary>
    static void Lane<T>(string name, float x, GameObject game) where T : note
    {
        T lane = Make(name, x, 37f, game).AddComponent<T>();
        lane.Xx = x;
        lane.Yy = -3f;
    }

    static void Main(string[] args)
    {
        // On 800 by 600 pixels with orthographicSize 5, a pixel is 10 / 600 = 1/60 unit. With the
        // camera at y 20, (400, 360) maps to y 21 on the start button, and (400, 240) maps to y 19
        // on the quit button.
        Screen.width = 800;
        Screen.height = 600;

        GameObject cameraObject = Make("Main Camera", 0f, 20f, null);
        cameraObject.transform.position = new Vector3(0f, 20f, -10f);
        Camera camera = cameraObject.AddComponent<Camera>();

        GameObject menu = Make("Menu", 0f, 20f, null);
        Make("MenuCanvas", 0f, 20f, menu).AddComponent<Canvas>();
        AudioSource menuMusic = Make("MenuMusic", 0f, 20f, menu).AddComponent<AudioSource>();
        menuMusic.clip = new AudioClip { name = "menu", length = 60f };
        menuMusic.Play();
        GameObject startButton = Button("StartButton", 21f, menu);
        // This widens the hit box to x -2..2 and y 20.5..21.5; the quit button keeps the default
        // box around (0, 19).
        startButton.GetComponent<BoxCollider>().size = new Vector3(4f, 1f, 1f);
        Start start = startButton.AddComponent<Start>();
        Button("QuitButton", 19f, menu).AddComponent<Quit2>();
        GameObject offsetObject = Make("Offset", 3f, 20f, menu);
        Slider slider = offsetObject.AddComponent<Slider>();
        Offset offset = offsetObject.AddComponent<Offset>();
        // The input's slider action writes slider.value directly.
        offset.slider = slider;
        offset.valueText = offsetObject.AddComponent<Text>();
        GameObject decor = Make("Decor", -5f, 20f, menu);
        decor.AddComponent<SpriteRenderer>();
        decor.AddComponent<Alpha>().targetAlpha = 0.5f;
        // Cloud and Tree hang under Decor, and Leaf hangs under Tree, so Decor's descendants reach
        // two levels down.
        Make("Cloud", -6f, 23f, decor).AddComponent<SpriteRenderer>();
        GameObject tree = Make("Tree", -6f, 17f, decor);
        tree.AddComponent<SpriteRenderer>();
        Make("Leaf", -6f, 18f, tree).AddComponent<SpriteRenderer>();

        GameObject game = Make("Game", 0f, 0f, null);
        write chart = game.AddComponent<write>();
        // While disabled, write gets neither Start nor Update from Engine.Frame, and Show prints
        // "disabled write".
        chart.enabled = false;
        chart.audioSource = game.AddComponent<AudioSource>();
        chart.audioClip = new AudioClip { name = "music", length = 120f };
        chart.scoreTextAsset = new TextAsset(File.ReadAllText(args[0]));
        Make("Judge", 0f, 0f, game).AddComponent<pro>();
        Make("Sound", 0f, 0f, game).AddComponent<AudioSource>().clip = new AudioClip { name = "hit", length = 0.2f };
        GameObject score = Make("Score", 0f, 4f, game);
        score.AddComponent<ACC>().scoreText = score.AddComponent<Text>();
        Make("GT", 0f, 30f, game).AddComponent<SpriteRenderer>();
        Make("PF", 0f, 30f, game).AddComponent<SpriteRenderer>();
        // On a hit, a note clone finds this object by the name "hammer" and clones it, so the name
        // must not change.
        Make("hammer", 0f, 30f, game).AddComponent<hammer>();
        Lane<noteD>("noteD", -4f, game);
        Lane<noteF>("noteF", -2f, game);
        Lane<noteJ>("noteJ", 0f, game);
        Lane<noteK>("noteK", 2f, game);
        Lane<noteL>("noteL", 4f, game);
        Lane<noteF>("note1", -2f, game);
        Lane<noteJ>("note2", 0f, game);
        Lane<noteK>("note3", 2f, game);
        Lane<noteL>("note4", 4f, game);
        Lane<noteL>("note5", 4f, game);
        Make("Rail", 0f, 37f, game).AddComponent<ABCD>().Yy = -3f;
        Make("Player", -7f, 0f, game).AddComponent<Player>();
        start.mainCamera = camera;
        start.objectA = menu;
        start.objectB = game;

        Rain rain = Make("Rain", 0f, -90f, null).AddComponent<Rain>();
        rain.interval = 0.1f;
        rain.speed = 20f;
        Make("Quit", 0f, 0f, null).AddComponent<Quit>().holdDuration = 2f;
        Make("Recorder", 0f, 0f, null).AddComponent<FileWrite>();
        Add add = Make("Add", 0f, 0f, null).AddComponent<Add>();
        // The times list is the optional third argument; without it, Add gets null.
        add.textAsset = args.Length > 2 ? new TextAsset(File.ReadAllText(args[2])) : null;
        // The game's own folder, which stands on a player's machine.
        Directory.CreateDirectory(Path.GetDirectoryName(add.outputFilePath));

        // One event a line: SECONDS ACTION [ARGS], applied before the frame of that time, in time order.
        string[][] events = File.ReadAllLines(args[1]).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            .Where(e => e.Length > 1).OrderBy(FrameOf).ToArray();
        // This indexes the first event not yet applied. OrderBy is stable, so events of one frame
        // keep their file order.
        int next = 0;
        // The run goes one second past the last event: 2.85 s is frame 171, so the loop ends at
        // 231. With no events it runs 60 frames.
        int end = (events.Length > 0 ? FrameOf(events[events.Length - 1]) : 0) + 60;
        // Engine.Frame counts frames from 1 too, so frame n has Time.time n / 60.
        for (int frame = 1; frame <= end; frame++)
        {
            bool show = false;
            // Events due by this frame are applied before it runs, so one at 0 s comes before
            // frame 1. A down and an up in the same frame leave the key released, but GetKeyDown
            // and GetMouseButtonUp still report it for that frame, which makes one click.
            for (; next < events.Length && FrameOf(events[next]) <= frame; next++)
            {
                string[] e = events[next];
                switch (e[1])
                {
                    case "down":
                    case "up":
                        Input.SetKey(Enum.Parse<KeyCode>(e[2]), e[1] == "down");
                        break;
                    case "mouse":
                        Input.mousePosition = new Vector3(float.Parse(e[2], CultureInfo.InvariantCulture), float.Parse(e[3], CultureInfo.InvariantCulture), 0f);
                        break;
                    case "slider":
                        slider.value = float.Parse(e[2], CultureInfo.InvariantCulture);
                        break;
                    case "show":
                        // Printing waits until after the frame, so a show includes that frame's
                        // updates, and several shows in one frame print once.
                        show = true;
                        break;
                }
            }
            Engine.Frame(1f / 60f);
            if (show)
            {
                Show(frame);
            }
        }
    }

    /// <summary>
    /// This rounds seconds to the nearest frame: 1.5333 × 60 = 91.998, which becomes frame 92.
    /// </summary>
    static int FrameOf(string[] e)
    {
        return (int)Math.Round(double.Parse(e[0], CultureInfo.InvariantCulture) * 60);
    }

    // One line an object: name, x, y, rotation about z, and what its components show.
    static void Show(int frame)
    {
        Console.WriteLine("show at frame " + frame);
        foreach (GameObject shown in Engine.scene)
        {
            Vector3 p = shown.transform.position;
            Quaternion r = shown.transform.rotation;
            // For a turn about z alone, 2 atan2(z, w) is the angle: Euler(0, 0, 90) has z = w =
            // 0.707, which gives 90 degrees.
            string line = string.Format(CultureInfo.InvariantCulture, "  {0} {1:F2} {2:F2} {3:F1}", shown.name, p.x, p.y, 2 * Math.Atan2(r.z, r.w) * 180 / Math.PI);
            foreach (Component c in shown.GetComponents<Component>())
            {
                // A renderer clamps each colour component to 0..1.
                line += c is SpriteRenderer s ? string.Format(CultureInfo.InvariantCulture, " colour {0:F2} {1:F2} {2:F2} {3:F2}",
                    Math.Min(s.color.r, 1f), Math.Min(s.color.g, 1f), Math.Min(s.color.b, 1f), Math.Min(s.color.a, 1f)) : "";
                line += c is Text t ? " text \"" + t.text + "\"" : "";
                line += c is Canvas canvas ? (canvas.enabled ? " canvas on" : " canvas off") : "";
                line += c is AudioSource a ? (a.isPlaying ? " playing" : " silent") : "";
                // Only a disabled behaviour is marked, by its type name.
                line += c is MonoBehaviour m && !m.enabled ? " disabled " + c.GetType().Name : "";
            }
            Console.WriteLine(line);
        }
    }
}
