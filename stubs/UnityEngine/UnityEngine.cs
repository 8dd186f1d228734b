// A stand-in for the Unity engine, with no renderer: only the members that the scripts in src/ call,
// plus the few that a host (the start, the tests) needs to build a level, run frames and play.
// The frame loop, messages, Destroy, prefabs, GUI and transforms work as the scripts expect of Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {

public class Object {
    public string name { get; set; }
    internal bool destroyed;
    static readonly List<Object> doomed = new List<Object>();

    // Unity's null test: false for null and for a destroyed object.
    public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

    public static Object Instantiate(Object original) { return Copy((GameObject)original, null, "(Clone)"); }

    static GameObject Copy(GameObject original, Transform parent, string suffix) {
        GameObject copy = new GameObject(original.name + suffix);
        copy.transform.parent = parent;
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localRotation = original.transform.localRotation;
        foreach (Component component in original.components) {
            Component added = copy.AddComponent(component.GetType());
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                field.SetValue(added, field.GetValue(component));
        }
        foreach (Transform child in original.transform.children)
            Copy(child.gameObject, copy.transform, "");
        return copy;
    }

    // Takes effect at the end of the frame.
    public static void Destroy(Object obj) { doomed.Add(obj); }

    public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

    public static Object[] FindObjectsOfType(Type type) {
        IEnumerable<Object> all = GameObject.scene.Concat<Object>(GameObject.scene.SelectMany(g => g.components));
        return all.Where(type.IsInstanceOfType).ToArray();
    }

    internal static void DestroyDoomed() {
        foreach (Object obj in doomed.ToList()) obj.Kill();
        doomed.Clear();
    }

    internal virtual void Kill() { destroyed = true; }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

    internal override void Kill() {
        base.Kill();
        gameObject.components.Remove(this);
    }
}

public class MonoBehaviour : Component {
    internal bool started;

    public static void print(object message) { Debug.Log(message); }

    // Calls the message method of that name, private or public, if the script has one; as in Unity,
    // an exception is logged and the frame goes on.
    internal void Send(string message) {
        MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        try {
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        } catch (Exception e) {
            Debug.Log(e);
        }
    }
}

public class GameObject : Object {
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    public Transform transform { get; }

    public GameObject() : this("New Game Object") { }

    public GameObject(string name) {
        this.name = name;
        transform = new Transform { gameObject = this };
        scene.Add(this);
    }

    public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }

    public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

    public Component AddComponent(string className) {
        return AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null));
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    internal Component AddComponent(Type type) {
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    // Calls the message on every script of the object, as the engine does for OnMouseDown on a click.
    internal void SendMessage(string message) {
        foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) script.Send(message);
    }

    internal override void Kill() {
        base.Kill();
        foreach (Component component in components) component.destroyed = true;
        foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
        transform.parent = null;
        scene.Remove(this);
    }
}

public class GUIText : Component {
    public string text = "";
}

public class Camera : Component {
    public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
}

public class Transform : Component {
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition { get; set; }
    internal N.Quaternion localRotation = N.Quaternion.Identity;

    public Transform parent {
        get { return parentTransform; }
        set {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }
    }

    N.Quaternion rotation {
        get { return parent == null ? localRotation : parent.rotation * localRotation; }
        set { localRotation = parent == null ? value : N.Quaternion.Inverse(parent.rotation) * value; }
    }

    public Vector3 position {
        get { return parent == null ? localPosition : (N.Vector3)parent.position + N.Vector3.Transform(localPosition, parent.rotation); }
        set { localPosition = parent == null ? value : N.Vector3.Transform((N.Vector3)value - parent.position, N.Quaternion.Inverse(parent.rotation)); }
    }

    // Unity's Euler angles in degrees: Z is applied first, then X, then Y.
    public Vector3 eulerAngles {
        get {
            N.Vector3 forward = N.Vector3.Transform(N.Vector3.UnitZ, rotation);
            float rightY = N.Vector3.Transform(N.Vector3.UnitX, rotation).Y, upY = N.Vector3.Transform(N.Vector3.UnitY, rotation).Y;
            return new Vector3(Degrees(MathF.Asin(Math.Clamp(-forward.Y, -1f, 1f))), Degrees(MathF.Atan2(forward.X, forward.Z)), Degrees(MathF.Atan2(rightY, upY)));
        }
        set { rotation = Euler(value); }
    }

    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) {
        if (relativeTo == Space.World) rotation = Euler(eulers) * rotation; else localRotation = localRotation * Euler(eulers);
    }

    // Turns +z toward the target, with +y as close to worldUp as that allows.
    public void LookAt(Transform target, Vector3 worldUp) {
        N.Vector3 forward = N.Vector3.Normalize((N.Vector3)target.position - position);
        N.Vector3 right = N.Vector3.Normalize(N.Vector3.Cross(worldUp, forward));
        N.Vector3 up = N.Vector3.Cross(forward, right);
        rotation = N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(
            right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, forward.X, forward.Y, forward.Z, 0, 0, 0, 0, 1));
    }

    static N.Quaternion Euler(Vector3 e) {
        return N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitY, e.y * Mathf.Deg2Rad)
            * N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitX, e.x * Mathf.Deg2Rad)
            * N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitZ, e.z * Mathf.Deg2Rad);
    }

    static float Degrees(float radians) {
        return (MathF.Round(radians / Mathf.Deg2Rad, 3) % 360 + 360) % 360;
    }
}

public enum Space { World, Self }

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static implicit operator N.Vector3(Vector3 v) { return new N.Vector3(v.x, v.y, v.z); }
    public static implicit operator Vector3(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
    public override string ToString() { return FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})"); }
}

public struct Rect {
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public override string ToString() { return FormattableString.Invariant($"({x}, {y}, {width}x{height})"); }
}

public static class Mathf {
    public const float PI = MathF.PI;
    public const float Deg2Rad = PI / 180f;
    public static float Sin(float f) { return MathF.Sin(f); }
    public static float Cos(float f) { return MathF.Cos(f); }
    public static float Pow(float f, float p) { return MathF.Pow(f, p); }
}

public static class Random {
    static System.Random generator = new System.Random();
    public static void InitState(int seed) { generator = new System.Random(seed); }
    // The max is left out, as in Unity's int overload; min comes back when max is not above it.
    public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
    public static float value { get { return (float)generator.NextDouble(); } }
}

public static class Time {
    public static float deltaTime { get; internal set; }
}

public static class Screen {
    public static int width { get { return 1024; } }
    public static int height { get { return 768; } }
}

public static class Input {
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly HashSet<int> buttons = new HashSet<int>();
    public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }
    public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
    public static bool GetMouseButton(int button) { return buttons.Contains(button); }

    // Host side: the mouse axes move and the object is clicked in the next frame only; a button stays as it is set.
    public static GameObject clicked;
    public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    public static void SetMouseButton(int button, bool held) { if (held) buttons.Add(button); else buttons.Remove(button); }
    internal static void EndFrame() {
        axes.Clear();
        clicked = null;
    }
}

public static class GUI {
    public delegate void WindowFunction(int id);
    // Host side: what OnGUI drew in the last frame, and the button text to click in the next one.
    public static readonly List<string> drawn = new List<string>();
    public static string click;
    static string indent = "";

    public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) {
        Draw("Window", clientRect, text);
        indent = "  ";
        func(id);
        indent = "";
        return clientRect;
    }

    public static void Label(Rect position, string text) { Draw("Label", position, text); }
    public static void Box(Rect position, string text) { Draw("Box", position, text); }
    public static void DragWindow(Rect position) { }

    public static bool Button(Rect position, string text) {
        Draw("Button", position, text);
        if (text != click) return false;
        click = null;
        return true;
    }

    static void Draw(string kind, Rect position, string text) { drawn.Add(indent + kind + " " + position + ": " + text); }
}

public static class Resources {
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static Object Load(string path) { return prefabs[path]; }

    // Host side: takes the object and its children out of the scene and keeps it as the prefab at path.
    public static void Register(string path, GameObject prefab) {
        prefabs[path] = prefab;
        foreach (Transform t in Tree(prefab.transform)) GameObject.scene.Remove(t.gameObject);
    }

    static IEnumerable<Transform> Tree(Transform t) { return t.children.SelectMany(Tree).Prepend(t); }
}

public static class Debug {
    public static void Log(object message) { Console.Error.WriteLine(message); }
}

public static class Application {
    static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
    static string loading;
    static bool inFrame;

    // Host side: the code that builds a level's objects.
    public static void RegisterLevel(string levelName, Action build) { levels[levelName] = build; }

    // Clears the scene and builds the level at the end of the frame, or at once between frames.
    public static void LoadLevel(string levelName) {
        loading = levelName;
        if (!inFrame) EndFrame();
    }

    // Host side: one frame. Start runs before a script's first Update, then a click, Update and OnGUI.
    public static void RunFrame(float deltaTime) {
        inFrame = true;
        Time.deltaTime = deltaTime;
        List<MonoBehaviour> fresh;
        while ((fresh = Scripts().Where(s => !s.started).ToList()).Count > 0) {
            foreach (MonoBehaviour script in fresh) {
                script.started = true;
                script.Send("Start");
            }
        }
        if (Input.clicked) Input.clicked.SendMessage("OnMouseDown");
        foreach (MonoBehaviour script in Scripts().Where(s => s.started)) script.Send("Update");
        GUI.drawn.Clear();
        foreach (MonoBehaviour script in Scripts().Where(s => s.started)) script.Send("OnGUI");
        GUI.click = null;
        Input.EndFrame();
        inFrame = false;
        EndFrame();
    }

    static List<MonoBehaviour> Scripts() { return GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }

    static void EndFrame() {
        Object.DestroyDoomed();
        if (loading == null) return;
        foreach (GameObject obj in GameObject.scene.ToList()) obj.Kill();
        GUI.drawn.Clear();
        string level = loading;
        loading = null;
        levels[level]();
    }
}

}
