// Stand-in for the Unity engine, which is not rebuilt here: only the members that src/ calls and
// the few that the host (ejemplo/, tests/) needs to build scenes and run frames. No rendering; a
// played sound prints its clip's name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
}

public struct Quaternion
{
}

public struct LayerMask
{
    public int value;
    public static implicit operator LayerMask(int v) => new LayerMask { value = v };
}

public class Object
{
    public string name;

    /// <summary>
    /// Only a null test here; in Unity a destroyed object also converts to false, but here it stays
    /// true.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;

    /// <summary>A copy of the original's object, each component with its field values.</summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
    {
        var o = original.gameObject;
        // The copy keeps the original's name; Unity appends "(Clone)".
        var g = new GameObject(o.name) { tag = o.tag, layer = o.layer };
        g.components.Clear();
        foreach (var c in o.components)
        {
            var copy = (Component)c.MemberwiseClone();
            copy.gameObject = g;
            g.components.Add(copy);
            if (copy is Transform t)
            {
                g.transform = t;
            }
        }
        g.transform.position = position;
        g.transform.rotation = rotation;
        return g.GetComponent<T>();
    }

    /// <summary>
    /// A GameObject leaves inPlay at once, where Unity waits for the end of the frame. A component
    /// passed here stays in place, where Unity would remove it.
    /// </summary>
    public static void Destroy(Object o) => GameObject.inPlay.Remove(o as GameObject);
}

public class GameObject : Object
{
    public static readonly List<GameObject> inPlay = new();
    public string tag = "Untagged";
    public int layer;
    public Transform transform;
    public readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        inPlay.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>Calls the method, private ones too, on each MonoBehaviour of this object.</summary>
    public void SendMessage(string method, object argument = null)
    {
        // A method no component has is skipped silently; Unity's default option logs an error when
        // nothing receives the message.
        foreach (var m in components.OfType<MonoBehaviour>().ToList())
        {
            m.Call(method, argument);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class MonoBehaviour : Component
{
    public void Invoke(string method, float time) => Engine.invokes.Add((this, method, Time.time + time));

    internal void Call(string method, object argument = null) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, argument == null ? null : new[] { argument });
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
    public Quaternion rotation;

    public Vector3 position
    {
        get => parent == null ? localPosition : new Vector3(parent.position.x + localPosition.x * parent.localScale.x, parent.position.y + localPosition.y * parent.localScale.y, localPosition.z);
        set => localPosition = parent == null ? value : new Vector3((value.x - parent.position.x) / parent.localScale.x, (value.y - parent.position.y) / parent.localScale.y, value.z);
    }
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;

    public void AddForce(Vector2 force) => velocity = velocity + force * Time.fixedDeltaTime;
}

public class Collider2D : Component
{
    public Vector2 size = new Vector2(1, 1);
    public bool isTrigger;
}

public static class Physics2D
{
    static HashSet<(Collider2D, Collider2D)> touching = new();

    static List<Collider2D> Colliders() => GameObject.inPlay.SelectMany(g => g.components.OfType<Collider2D>()).ToList();

    /// <summary>Whether box c, grown by half, lies within radius of the point.</summary>
    static bool Near(Collider2D c, Vector2 point, Vector2 half, float radius)
    {
        Vector2 o = c.transform.position;
        float dx = Math.Max(Math.Abs(point.x - o.x) - c.size.x / 2 - half.x, 0);
        float dy = Math.Max(Math.Abs(point.y - o.y) - c.size.y / 2 - half.y, 0);
        return dx * dx + dy * dy <= radius * radius;
    }

    public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask mask) =>
        Colliders().FirstOrDefault(c => (mask.value & 1 << c.gameObject.layer) != 0 && Near(c, point, default, radius));

    /// <summary>Gravity; a falling solid body lands on a solid collider that has no body.</summary>
    public static void Simulate(float step)
    {
        var cols = Colliders();
        foreach (var b in GameObject.inPlay.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b).ToList())
        {
            b.velocity.y -= 9.81f * b.gravityScale * step;
            var p = b.transform.position;
            p.x += b.velocity.x * step;
            p.y += b.velocity.y * step;
            var c = b.GetComponent<Collider2D>();
            foreach (var s in cols)
            {
                if (c && !c.isTrigger && !s.isTrigger && !s.GetComponent<Rigidbody2D>() && b.velocity.y <= 0 && Near(s, p, c.size * 0.5f, 0))
                {
                    p.y = s.transform.position.y + (s.size.y + c.size.y) / 2;
                    b.velocity.y = 0;
                }
            }
            b.transform.position = p;
        }
        HashSet<(Collider2D, Collider2D)> now = new();
        for (int i = 0; i < cols.Count; i++)
        {
            for (int j = i + 1; j < cols.Count; j++)
            {
                Collider2D a = cols[i], o = cols[j];
                // Triggers fire even when neither object has a Rigidbody2D, which Unity requires.
                // Solid contacts send no OnCollisionEnter2D, unlike Unity.
                if ((a.isTrigger || o.isTrigger) && Near(a, o.transform.position, o.size * 0.5f, 0) && now.Add((a, o)) && !touching.Contains((a, o)))
                {
                    a.gameObject.SendMessage("OnTriggerEnter2D", o);
                    o.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
            }
        }
        touching = now;
    }
}

public class Animator : Component
{
    public readonly Dictionary<string, bool> values = new();
    public void SetBool(string name, bool value) => values[name] = value;
    public void SetTrigger(string name) => values[name] = true;
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public AudioClip clip;
    public void Play() => PlayClipAtPoint(clip, default);
    /// <summary>
    /// Prints the clip's name instead of playing it, and ignores position and volume.
    /// </summary>
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => Console.WriteLine("sound " + clip.name);
}

public class Camera : Component
{
    /// <summary>
    /// Any camera counts; Unity's main camera is the first enabled one tagged MainCamera.
    /// </summary>
    public static Camera main => GameObject.inPlay.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
}

public class TextMesh : Component
{
    public string text;
}

public static class Time
{
    public const float fixedDeltaTime = 0.02f;
    public static int frameCount;
    public static float time => frameCount * fixedDeltaTime;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static Action quitting;
    public static void Quit() => quitting?.Invoke();
}

public static class Input
{
    static Dictionary<string, float> held = new(), before = held;

    public static void Hold(Dictionary<string, float> inputs)
    {
        before = held;
        held = inputs;
    }

    public static float GetAxis(string name) => held.GetValueOrDefault(name);
    /// <summary>
    /// An unknown button reads as not pressed; Unity throws for a button not set up in its input
    /// settings.
    /// </summary>
    public static bool GetButtonDown(string name) => held.ContainsKey(name) && !before.ContainsKey(name);
    public static bool GetButtonUp(string name) => before.ContainsKey(name) && !held.ContainsKey(name);
}

public static class Engine
{
    static readonly HashSet<MonoBehaviour> started = new();
    internal static readonly List<(MonoBehaviour m, string method, float time)> invokes = new();

    public static void Frame()
    {
        foreach (var m in GameObject.inPlay.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(started.Add).ToList())
        {
            m.Call("Start");
        }
        Run("FixedUpdate");
        Physics2D.Simulate(Time.fixedDeltaTime);
        Run("Update");
        foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
        {
            invokes.Remove(i);
            if (GameObject.inPlay.Contains(i.m.gameObject))
            {
                i.m.Call(i.method);
            }
        }
        Time.frameCount++;
        var scene = SceneManager.pending;
        if (scene != null)
        {
            SceneManager.pending = null;
            GameObject.inPlay.Clear();
            SceneManager.sceneLoaded(scene);
        }
    }

    static void Run(string method)
    {
        foreach (var g in GameObject.inPlay.ToList())
        {
            if (GameObject.inPlay.Contains(g))
            {
                g.SendMessage(method);
            }
        }
    }
}
