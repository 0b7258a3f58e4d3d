// Stand-in for the Unity engine (its maker's, not rebuilt here): what the scripts call, and a host side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 zero => default;
    public static Vector2 operator *(Vector2 a, float d) => (Vector3)a * d;
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) => Distance(current, target) <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / Distance(current, target));

    public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
    {
        float ma = a.magnitude, mb = b.magnitude, angle = MathF.Acos(Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / (ma * mb), -1, 1));
        if (!(angle > 1e-4f)) return a + (b - a) * t;
        return (a * (MathF.Sin((1 - t) * angle) / ma) + b * (MathF.Sin(t * angle) / mb)) * ((ma + (mb - ma) * t) / MathF.Sin(angle));
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

/// <summary>
/// Color is a two-value enum here; Unity's Color is an RGBA struct.
/// </summary>
public enum Color { white, red }

public struct Bounds
{
    public Vector3 center, size;
    public Vector3 min => center - size * 0.5f;
    public Vector3 max => center + size * 0.5f;
}

public struct LayerMask
{
    public int value;
    /// <summary>
    /// Only "Default" gives a bit (1) here, and any other name gives 0; Unity ORs in the bit of
    /// each named layer.
    /// </summary>
    public static int GetMask(params string[] layerNames) => layerNames.Contains("Default") ? 1 : 0;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public enum KeyCode { Space }

public static class Time
{
    /// <summary>
    /// Fixed at 0.02 s for every Step; Unity's deltaTime varies from frame to frame.
    /// </summary>
    public static float deltaTime => 0.02f;
}

public static class Input
{
    public static Dictionary<string, float> axes = new();
    public static HashSet<object> down = new();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetMouseButtonDown(int button) => down.Contains(button);
}

public static class Debug
{
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public static class Application
{
    public static bool isPlaying = true;
    public static void Quit() => isPlaying = false;
}

public static class Gizmos
{
    public static Color color;
    public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"gizmo: {color} wire sphere at {center} radius {radius}");
}

public class WaitForSeconds(float seconds)
{
    public float seconds = seconds;
}

public class Object
{
    internal bool destroyed, kept;
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public static void Destroy(Object obj, float t = 0) => Engine.timers.Add((Engine.time + t, () => Engine.Kill(obj)));
    /// <summary>
    /// Marks only the object passed in; for a component, Unity also keeps its GameObject, but here
    /// that GameObject is still killed on the next load.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => target.kept = true;
    public static T FindAnyObjectByType<T>() => Engine.Live().OfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject()
    {
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        Engine.Send(component, "Awake");
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);

    public Vector3 position
    {
        get => parent ? parent.position + new Vector3(localPosition.x * parent.localScale.x, localPosition.y, localPosition.z) : localPosition;
        // Writes localPosition directly and ignores any parent; Unity converts the world position
        // into the parent's space.
        set => localPosition = value;
    }

    public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class Animator : Behaviour
{
    public string state;
    public Dictionary<string, bool> bools = new();
    /// <summary>
    /// The state changes only through Play, so SetBool parameters drive no transitions as they
    /// would in Unity.
    /// </summary>
    public void Play(string stateName) => state = stateName;
    public void SetBool(string name, bool value) => bools[name] = value;
}

public class Rigidbody2D : Component
{
    public Vector2 linearVelocity;
    public bool isKinematic;
    public void AddForce(Vector2 force) => linearVelocity = (Vector3)linearVelocity + force * Time.deltaTime;
}

/// <summary>
/// A concrete axis-aligned box with a size; in Unity, Collider2D is abstract and size belongs to
/// BoxCollider2D.
/// </summary>
public class Collider2D : Behaviour
{
    public Vector2 size = new Vector2(1, 1);
    public bool isTrigger;
    public Bounds bounds => new Bounds { center = transform.position, size = size };

    internal bool Touches(Collider2D o) => bounds.min.x <= o.bounds.max.x && bounds.max.x >= o.bounds.min.x && bounds.min.y <= o.bounds.max.y && bounds.max.y >= o.bounds.min.y;
}

public class Collision2D
{
    public GameObject gameObject;
}

public static class Physics2D
{
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => Engine.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(point, new Vector2(Math.Clamp(point.x, c.bounds.min.x, c.bounds.max.x), Math.Clamp(point.y, c.bounds.min.y, c.bounds.max.y))) <= radius).ToArray();
}

// The host side: one 0.02 s frame a Step.
public static class Engine
{
    public static List<GameObject> objects = new();
    internal static List<(float at, Action run)> timers = new();
    static List<(Collider2D, Collider2D)> contacts = new();
    static HashSet<MonoBehaviour> started = new();
    static int frame;
    internal static float time => frame * Time.deltaTime;

    internal static List<Component> Live() => objects.SelectMany(o => o.components).ToList();
    internal static List<Collider2D> Colliders() => Live().OfType<Collider2D>().Where(c => c.enabled).ToList();

    internal static void Send(Component to, string message, params object[] args) => to.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(to, args);

    /// <summary>
    /// Sends to every component, enabled or not; Unity skips Update and FixedUpdate on disabled
    /// behaviours.
    /// </summary>
    public static void Broadcast(string message) => Live().ForEach(c => Send(c, message));

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (owner && routine.MoveNext()) timers.Add((time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), () => Resume(owner, routine)));
    }

    public static void Step()
    {
        Live().OfType<MonoBehaviour>().Where(started.Add).ToList().ForEach(b => Send(b, "Start"));
        Broadcast("FixedUpdate");
        Physics();
        Broadcast("Update");
        frame++;
        Input.down.Clear();
        foreach (var timer in timers.Where(t => t.at <= time + 1e-4f).ToList())
        {
            timers.Remove(timer);
            timer.run();
        }
        if (SceneManager.pending >= 0)
        {
            objects.Where(o => !o.kept).ToList().ForEach(Kill);
            SceneManager.active = SceneManager.pending;
            SceneManager.pending = -1;
            SceneManager.scenes[SceneManager.active].build();
        }
    }

    internal static void Kill(Object obj)
    {
        obj.destroyed = true;
        if (obj is GameObject gameObject && objects.Remove(gameObject)) gameObject.components.ForEach(c => c.destroyed = true);
    }

    static void Physics()
    {
        List<Collider2D> colliders = Colliders();
        foreach (Rigidbody2D body in Live().OfType<Rigidbody2D>().Where(b => !b.isKinematic))
        {
            Collider2D own = body.GetComponent<Collider2D>();
            float bottom = own.bounds.min.y;
            body.linearVelocity = new Vector2(body.linearVelocity.x, body.linearVelocity.y - 9.81f * Time.deltaTime);
            body.transform.position += (Vector3)body.linearVelocity * Time.deltaTime;
            // Bodies only land on top of static, non-trigger colliders; Unity also resolves
            // contacts from the side and from below.
            foreach (Collider2D floor in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null && c.Touches(own) && bottom >= c.bounds.max.y - 1e-4f))
            {
                body.transform.position += new Vector3(0, floor.bounds.max.y - own.bounds.min.y, 0);
                body.linearVelocity = new Vector2(body.linearVelocity.x, 0);
            }
        }

        var touching = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Where(a.Touches).Select(b => (a, b))).ToList();
        foreach (var (a, b) in touching.Except(contacts)) Message(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
        // No OnTriggerExit2D or Stay messages are sent, though Unity sends them.
        foreach (var (a, b) in contacts.Except(touching).Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger)) Message(a, b, "OnCollisionExit2D");
        contacts = touching;
    }

    static void Message(Collider2D a, Collider2D b, string message)
    {
        foreach (var (to, other) in new[] { (a, b), (b, a) })
        {
            object arg = message.StartsWith("OnTrigger") ? other : new Collision2D { gameObject = other.gameObject };
            if (to) to.gameObject.components.ForEach(c => Send(c, message, arg));
        }
    }
}
