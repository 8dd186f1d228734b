// The start: does the host's part for the game's scripts on the stand-in engine. It builds level
// "Scene" as the scene would hold it, registers the prefabs, runs the frames, takes typed mouse
// commands and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program {
    const string Help = "Commands: wait S, click N, press TEXT, drag DX DY, scroll N, look, quit";

    /// <summary>
    /// The loop ends at end of input, where ReadLine gives null, or on a line that trims to quit.
    /// Each command's text already ends in a newline or is empty, so Write adds none.
    /// </summary>
    public static void Main() {
        Start();
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            Console.Write(Command(line));
        }
    }

    /// <summary>
    /// The children are attached before Register because Register pulls the object's whole tree out
    /// of the scene. LoadLevel is called outside a frame, so it builds Scene at once and the
    /// objects exist when Start returns.
    /// </summary>
    public static void Start() {
        GameObject pyramid = new GameObject("Pyramid");
        pyramid.AddComponent<Pyramid>();
        Child(pyramid, "Billboard").AddComponent<Billboard>();
        Resources.Register("Prefabs/Pyramid", pyramid);
        GameObject marker = new GameObject("Event");
        marker.AddComponent<Event>();
        Child(marker, "Column");
        Resources.Register("Prefabs/Event", marker);
        Application.RegisterLevel("Scene", Scene);
        Application.LoadLevel("Scene");
    }

    /// <summary>
    /// Application runs this on every load of the level, after each scene object has been killed,
    /// so it must build the whole level again. The creation order here is the order in which look
    /// prints and numbers the objects.
    /// </summary>
    static void Scene() {
        GameObject world = new GameObject("World");
        WorldTime time = world.AddComponent<WorldTime>();
        WorldResources resources = world.AddComponent<WorldResources>();
        time.longcount = Text("Long Count");
        resources.guiLogistics = Text("Logistics");
        resources.guiDisease = Text("Disease");
        resources.guiResistance = Text("Resistance");
        resources.guiMasonry = Text("Stonemasonry");
        resources.guiMeteor = Text("Meteor Risk");
        new GameObject("Ticker").AddComponent<NotificationTicker>();
        time.pause = Button("pause", 0);
        time.play1 = Button("play1", 1);
        time.play2 = Button("play2", 2);
        time.play3 = Button("play3", 3);
        new GameObject("Light").AddComponent<SpinLight>();
        GameObject theta = new GameObject("Camera Theta");
        theta.AddComponent<CamThetaScript>();
        GameObject phi = new GameObject("Camera Phi");
        phi.AddComponent<CamPhiScript>();
        phi.transform.parent = theta.transform;
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CamZoom>();
        camera.transform.parent = phi.transform;
        // The camera sits five units back along its parents' local -z. The camera test expects -5
        // here before any scroll.
        camera.transform.localPosition = new Vector3(0, 0, -5);
    }

    // A child on the globe's surface, above its parent's centre.
    static GameObject Child(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(0, 0.5f, 0);
        return child;
    }

    static GameObject Text(string name) {
        GameObject text = new GameObject(name);
        text.AddComponent<GUIText>();
        return text;
    }

    static GameObject Button(string name, int speed) {
        GameObject button = new GameObject(name);
        button.AddComponent<TimeButton>().speed = speed;
        return button;
    }

    // The objects as `look` numbers them.
    public static GameObject[] Objects() {
        return UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().ToArray();
    }

    // Runs one typed command and returns what it prints.
    public static string Command(string line) {
        // Splitting into at most two parts keeps the rest of the line whole, so press New Game?
        // passes New Game? intact.
        string[] words = line.Trim().Split(' ', 2);
        string[] numbers = words.Length > 1 ? words[1].Split(' ') : new string[0];
        switch (words[0]) {
            case "wait":
                // S seconds become S times 10 frames of 0.1 s, truncated: wait 0.15 runs 1 frame,
                // wait 3 runs 30, and zero or less runs none.
                for (int frames = (int)(Number(numbers[0]) * 10); frames > 0; frames--) Application.RunFrame(0.1f);
                return "";
            case "click":
                // This takes effect in the frame run below, where OnMouseDown comes before Update.
                // The click is cleared when that frame ends.
                Input.clicked = Objects()[(int)Number(numbers[0])];
                break;
            case "press":
                GUI.click = words[1];
                break;
            case "drag":
                // The right button is held for exactly one frame, and both axes are set for that
                // frame only.
                Input.SetMouseButton(1, true);
                Input.SetAxis("Mouse X", Number(numbers[0]));
                Input.SetAxis("Mouse Y", Number(numbers[1]));
                Application.RunFrame(0.1f);
                Input.SetMouseButton(1, false);
                return "";
            case "scroll":
                Input.SetAxis("Mouse ScrollWheel", Number(numbers[0]));
                break;
            case "look":
                return Look();
            default:
                return Help + "\n";
        }
        // Click, press and scroll all run one 0.1 s frame here, and that frame consumes their
        // input.
        Application.RunFrame(0.1f);
        return "";
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    // Draws a frame that lets no time pass, then prints the GUIText lines, the GUI and the objects.
    static string Look() {
        // This frame still runs Start for new scripts, then Update and OnGUI, and applies pending
        // destroys or a level load, so the printout shows the current state.
        Application.RunFrame(0);
        StringBuilder screen = new StringBuilder();
        foreach (GUIText text in UnityEngine.Object.FindObjectsOfType(typeof(GUIText))) screen.AppendLine(text.text);
        foreach (string drawn in GUI.drawn) screen.AppendLine(drawn);
        GameObject[] objects = Objects();
        for (int i = 0; i < objects.Length; i++) {
            // The index i is the number that click takes. Position and turn are world values,
            // printed to two decimals, with angles between 0 and 360.
            screen.AppendLine(i + " " + objects[i].name + " at " + objects[i].transform.position + " turned " + objects[i].transform.eulerAngles);
        }
        return screen.ToString();
    }
}
