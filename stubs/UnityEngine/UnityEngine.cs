// Stand-in for the Unity engine: the members that the game's scripts and its start call, so that they build and run
// without Unity. Engine, at the end, is the player loop.
#pragma warning disable CS0660, CS0661
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool gone;

    // As in Unity, a destroyed object compares equal to null.
    static bool Dead(Object o) => o is null || (o is Component c ? c.gameObject : o).gone;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    // A copy of the object, its components and their field values, put in the scene at position.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name);
        copy.components.Clear();
        foreach (var c in original.components)
        {
            var m = (Component)c.MemberwiseClone();
            m.gameObject = copy;
            if (m is MonoBehaviour b) b.started = false;
            copy.components.Add(m);
        }
        copy.transform.position = position;
        return copy;
    }

    // The object leaves the scene at the end of the frame in which t seconds of game time have passed.
    public static void Destroy(GameObject obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));

    public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Component =>
        Engine.Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
}

// In the scene from its creation; a prefab is one that the host takes out of Engine.Objects.
public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public GameObject(string name = "")
    {
        this.name = name;
        components.Add(new Transform { gameObject = this });
        Engine.Objects.Add(this);
    }
    public Transform transform => GetComponent<Transform>();
    public bool activeSelf { get; private set; } = true;
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position, localScale = new(1, 1, 1);
}

public class MonoBehaviour : Component
{
    internal bool started;
    // Unity calls a script's messages (Start, Update, ...) by name, private ones too.
    internal void Call(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 right => new(1, 0);
    public static Vector2 left => new(-1, 0);
    public static Vector2 up => new(0, 1);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => default;
    public static Vector3 down => new(0, -1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion { public static Quaternion identity => default; }

public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

public static class Random
{
    static readonly System.Random random = new();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
}

public enum KeyCode { A, D, W, Space, LeftArrow, RightArrow }

public static class Input
{
    internal static KeyCode[] held = [], down = [];
    public static float GetAxisRaw(string axisName) =>
        (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
}

// Mass 1; AddForce acts for one physics step, as Unity's default force mode does.
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    internal Vector2 force;
    public void AddForce(Vector2 force) => this.force += force;
}

// A box centred on the object; a solid one stops falling bodies, a trigger one does not.
public class Collider2D : Component
{
    public Vector2 size = new(1, 1);
    public bool isTrigger;
    internal bool Holds(Vector2 p, Vector2 margin = default) =>
        Math.Abs(p.x - transform.position.x) <= (size.x + margin.x) / 2 && Math.Abs(p.y - transform.position.y) <= (size.y + margin.y) / 2;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class Physics2D
{
    // The first collider along the ray, in steps of 0.01, but those that hold its origin.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
    {
        var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => !c.Holds(origin)).ToList();
        for (float t = 0; t <= distance; t += .01f)
            foreach (var c in colliders)
                if (c.Holds(origin + direction * t)) return new RaycastHit2D { collider = c };
        return default;
    }
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip) => Engine.Sounds.Add(clip.name);
}

public static class AudioListener { public static bool pause; }

public class Camera : Component { public static Camera main => FindObjectOfType<Camera>(); }

public static class Debug { public static void Log(object message) => Console.Error.WriteLine(message); }

public static class Application
{
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}

public class SerializeField : Attribute { }

// Unity's player, for a host to drive: the scenes in build order, the frame loop and a 2D physics step.
public static class Engine
{
    public const float Step = .02f, Gravity = -9.81f;
    public static readonly List<GameObject> Objects = new(); // the loaded scene
    public static readonly List<string> Sounds = new(); // the names of the clips played
    internal static readonly List<(GameObject obj, float at)> doomed = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();
    static Action[] scenes;

    // Each scene is host code that creates its objects; the first is loaded now.
    public static void Start(params Action[] buildOrder)
    {
        scenes = buildOrder;
        Time.timeScale = 1;
        Time.time = 0;
        AudioListener.pause = false;
        Sounds.Clear();
        Input.held = [];
        Load(0);
    }

    static void Load(int index)
    {
        Objects.Clear();
        doomed.Clear();
        touching.Clear();
        SceneManager.active = index;
        SceneManager.next = -1;
        scenes[index]();
    }

    // One frame with these keys held; a key not held in the frame before goes down in this one.
    public static void Frame(params KeyCode[] keys)
    {
        Input.down = keys.Except(Input.held).ToArray();
        Input.held = keys;
        Time.deltaTime = Step * Time.timeScale;
        Time.time += Time.deltaTime;
        var live = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (var b in live.Where(b => !b.started))
        {
            b.started = true;
            b.Call("Start");
        }
        foreach (var b in live) b.Call("Update");
        if (Time.timeScale > 0)
        {
            foreach (var b in live) b.Call("FixedUpdate");
            Physics();
        }
        foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
        {
            doomed.Remove(d);
            d.obj.gone = true;
            Objects.Remove(d.obj);
        }
        if (SceneManager.next >= 0) Load(SceneManager.next);
    }

    // A falling solid body stops on top of a solid collider without a body. Colliders that start to touch, either
    // a trigger, get OnTriggerEnter2D once.
    static void Physics()
    {
        var colliders = Object.FindObjectsOfType<Collider2D>();
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            var t = body.transform;
            var was = t.position;
            body.velocity += (body.force + Vector2.up * Gravity * body.gravityScale) * Step;
            body.force = default;
            t.position += (Vector3)(body.velocity * Step);
            var c = body.GetComponent<Collider2D>();
            if (c == null || c.isTrigger || body.velocity.y > 0) continue;
            foreach (var g in colliders.Where(g => !g.isTrigger && g.GetComponent<Rigidbody2D>() == null && g.Holds(t.position, c.size)))
            {
                float rest = g.transform.position.y + (g.size.y + c.size.y) / 2;
                if (was.y < rest - .001f) continue;
                t.position.y = rest;
                body.velocity.y = 0;
            }
        }
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Length; i++)
            for (int j = i + 1; j < colliders.Length; j++)
            {
                var (a, b) = (colliders[i], colliders[j]);
                if ((a.isTrigger || b.isTrigger) && a.Holds(b.transform.position, b.size) && now.Add((a, b)) && !touching.Contains((a, b)))
                {
                    Send(a, b);
                    Send(b, a);
                }
            }
        touching = now;
    }

    static void Send(Collider2D to, Collider2D other)
    {
        foreach (var b in to.gameObject.components.OfType<MonoBehaviour>()) b.Call("OnTriggerEnter2D", other);
    }
}