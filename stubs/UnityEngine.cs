// A stand-in for the Unity engine, not the engine: the members that src/ and the host call, and the part
// that runs scripts: frames and plain 2D box physics. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static readonly Vector2 up = new(0, 1), down = new(0, -1), left = new(-1, 0), right = new(1, 0);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
    public override string ToString() => $"({x:0.##}, {y:0.##})";
}

public struct Quaternion { public float y; } // a turn about Y in degrees, the only one here

public struct LayerMask { public int value; public static implicit operator LayerMask(int value) => new() { value = value }; }

public enum KeyCode { S, M, Space, LeftShift, Escape }

public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

public static class Time { public static float time, timeScale = 1; }

public static class Application { public static bool quitting; public static void Quit() => quitting = true; }

// Set by the host: the horizontal axis, and the keys pressed in this frame.
public static class Input
{
    public static float horizontal;
    public static HashSet<KeyCode> down = new();
    /// <summary>
    /// The axis name is ignored and the value is returned as set, without the smoothing Unity's
    /// GetAxis applies to keyboard input.
    /// </summary>
    public static float GetAxis(string horizontalAxis) => horizontal;
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
}

public class Object
{
    public string name;
    /// <summary>
    /// Only null is false here; in Unity a destroyed object also tests false.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;

    public static GameObject Instantiate(GameObject original, Transform parent = null)
    {
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
        clone.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
        clone.components.ForEach(c => c.gameObject = clone);
        // Children are not copied and no Start is sent to the clone, while Unity copies the
        // hierarchy and calls Start on the new scripts.
        clone.transform.parent = parent;
        return clone;
    }

    public static GameObject Instantiate(GameObject original, Vector2 position, Quaternion rotation)
    {
        var clone = Instantiate(original);
        (clone.transform.position, clone.transform.rotation) = (position, rotation);
        return clone;
    }

    /// <summary>
    /// Removal is immediate and sends no OnDestroy, whereas Unity destroys at the end of the frame
    /// and calls OnDestroy.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.objects.Remove(obj);
    public static T[] FindObjectsOfType<T>() => Engine.objects.SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform => GetComponent<Transform>();
    /// <summary>
    /// Only the flag changes, so scripts of an inactive object are still found and updated, unlike
    /// in Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    public Transform parent;
    public Vector2 localPosition;
    float turn;

    // A child follows its parent, mirrored by its turn; only parentless objects are moved.
    public Vector2 position
    {
        get => parent == null ? localPosition : parent.position + new Vector2(localPosition.x * parent.right.x, localPosition.y);
        // The value is stored as the local position even under a parent, where Unity converts a
        // world position to local.
        set => localPosition = value;
    }

    public Quaternion rotation { get => new() { y = turn }; set => turn = value.y; }
    public Vector2 right => new((float)Math.Cos(turn * Math.PI / 180), 0);
    public void Rotate(float x, float y, float z) => turn += y;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    internal Vector2 force;
    internal List<Collider2D> inside = new();
    public void AddForce(Vector2 f) => force += f;
}

public class Collider2D : Component { public Vector2 size = new(1, 1); public bool isTrigger; } // a box about the position

public class Animator : Component // nothing is animated
{
    public void SetFloat(string name, float value) { }
    public void SetBool(string name, bool value) { }
}

public static class Physics2D
{
    public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask) =>
        Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => (layerMask.value & 1 << c.gameObject.layer) != 0
            && Gap(point.x, c.transform.position.x, c.size.x) is var dx && Gap(point.y, c.transform.position.y, c.size.y) is var dy
            && dx * dx + dy * dy <= radius * radius);

    static float Gap(float p, float centre, float size) => Math.Max(Math.Abs(p - centre) - size / 2, 0);
}

// The scene's objects, and a frame with its physics step.
public static class Engine
{
    public const float step = 0.02f;
    public static List<GameObject> objects = new();

    public static void Frame()
    {
        if (Time.timeScale > 0)
        {
            Send("FixedUpdate");
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) Move(body);
        }
        Time.time += step * Time.timeScale;
        Send("Update");
        SceneManagement.SceneManager.Apply();
    }

    // Sends a message: calls the method of that name, private ones too, on each script (else on all).
    internal static void Send(string message, IEnumerable<MonoBehaviour> scripts = null, params object[] args)
    {
        foreach (var script in scripts ?? Object.FindObjectsOfType<MonoBehaviour>())
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
    }

    static void Move(Rigidbody2D body)
    {
        var t = body.transform;
        var box = body.GetComponent<Collider2D>();
        body.velocity += (Vector2.down * 9.81f + body.force) * step;
        body.force = new();
        t.position += body.velocity * step;
        foreach (var solid in Touching(box).Where(c => !c.isTrigger))
        {
            t.position = new(t.position.x, solid.transform.position.y + (solid.size.y + box.size.y) / 2);
            body.velocity = new(body.velocity.x, 0);
        }
        var triggers = Touching(box).Where(c => c.isTrigger).ToList();
        foreach (var trigger in triggers.Except(body.inside))
            Send("OnTriggerEnter2D", body.gameObject.components.OfType<MonoBehaviour>(), trigger);
        body.inside = triggers;
    }

    static IEnumerable<Collider2D> Touching(Collider2D box) => Object.FindObjectsOfType<Collider2D>().Where(c => c != box
        && Math.Abs(c.transform.position.x - box.transform.position.x) < (c.size.x + box.size.x) / 2
        && Math.Abs(c.transform.position.y - box.transform.position.y) < (c.size.y + box.size.y) / 2);
}
