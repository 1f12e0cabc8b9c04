// Stand-in for the Unity engine, not Unity's code: the members that src/ calls, and one fixed step for a host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    /// <summary>
    /// Any index other than 0 gives y in this stub, while Unity throws for indices outside 0 and 1.
    /// </summary>
    public float this[int i] { get => i == 0 ? x : y; set { if (i == 0) x = value; else y = value; } }
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 down => new Vector2(0, -1);
    public static Vector2 left => new Vector2(-1, 0);
    public static Vector2 right => new Vector2(1, 0);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    /// <summary>
    /// Index 2 gives y, not z, in this stub, unlike Unity, which returns z.
    /// </summary>
    public float this[int i] { get => i == 0 ? x : y; set { if (i == 0) x = value; else y = value; } }
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
}

public struct Quaternion
{
    public static Quaternion identity;
}

public struct Bounds
{
    public Vector2 center, size;
}

public struct LayerMask
{
    public int value;
    public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    public static implicit operator int(LayerMask m) => m.value;
}

public class SerializeField : Attribute
{
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    /// <summary>
    /// Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not.
    /// </summary>
    public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
}

public static class Time
{
    public static float fixedDeltaTime = 0.02f;
    /// <summary>
    /// Always the fixed step here; in Unity this is the frame time outside FixedUpdate.
    /// </summary>
    public static float deltaTime => fixedDeltaTime;
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public static class Input
{
    public static Dictionary<string, float> axes = new();
    /// <summary>
    /// An axis never set reads 0 and values change at once, whereas Unity smooths GetAxis and
    /// throws for an axis that is not set up.
    /// </summary>
    public static float GetAxis(string name) => axes.GetValueOrDefault(name);
}

public class Object
{
    public string name;
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The rotation argument is ignored here; Unity applies it to the copy.
        var copy = new GameObject(original.name + "(Clone)") { layer = original.layer, components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList() };
        copy.components.ForEach(c => c.gameObject = copy);
        copy.transform.position = position;
        return copy;
    }
    /// <summary>
    /// Removal is immediate in this stub; Unity destroys at the end of the current frame.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.objects.Remove(obj);
}

public class GameObject : Object
{
    public int layer;
    public List<Component> components = new();
    public Transform transform => GetComponent<Transform>();
    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public void Translate(Vector3 translation) => position = position + translation;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    public bool isKinematic;
}

public class Collider2D : Component
{
    public bool isTrigger;
    public Vector2 size = new Vector2(1, 1);
    public Bounds bounds => new Bounds { center = transform.position, size = size };
}

public class BoxCollider2D : Collider2D
{
}

public class Collision2D
{
    public Collider2D collider;
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class MonoBehaviour : Component
{
    /// <summary>
    /// The delay is rounded to whole fixed steps and runs at the end of a Step, not on Unity's
    /// scaled clock.
    /// </summary>
    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.step + (int)MathF.Round(time / Time.fixedDeltaTime)));
    internal void Send(string message, params object[] args)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

public static class Physics2D
{
    /// <summary>
    /// The angle is ignored and a bool comes back, whereas Unity rotates the box and returns a
    /// RaycastHit2D.
    /// </summary>
    public static bool BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask = -1)
    {
        var swept = new Bounds { center = origin + direction * (distance / 2), size = size + new Vector2(Math.Abs(direction.x), Math.Abs(direction.y)) * distance };
        return Engine.Colliders().Any(c => (layerMask & 1 << c.gameObject.layer) != 0 && Engine.Overlap(c.bounds, swept, -0.001f));
    }
}

// Not Unity's: the host's side, one fixed step at a time.
public static class Engine
{
    public static List<GameObject> objects = new();
    internal static int step;
    internal static List<(MonoBehaviour, string, int)> invokes = new();
    static HashSet<MonoBehaviour> started = new();
    static HashSet<(Collider2D, Collider2D)> contacts = new();

    internal static List<Collider2D> Colliders() => objects.SelectMany(o => o.components.OfType<Collider2D>()).ToList();
    static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    // A positive margin takes in boxes that only come that near.
    internal static bool Overlap(Bounds a, Bounds b, float margin) => Enumerable.Range(0, 2).All(i => Math.Abs(a.center[i] - b.center[i]) < (a.size[i] + b.size[i]) / 2 + margin);

    public static void Step()
    {
        step++;
        Behaviours().Where(started.Add).ToList().ForEach(b => b.Send("Start"));
        Behaviours().ForEach(b => b.Send("FixedUpdate"));
        Move();
        Touch();
        Behaviours().ForEach(b => b.Send("Update"));
        foreach (var call in invokes.Where(c => c.Item3 <= step).ToList())
        {
            invokes.Remove(call);
            call.Item1.Send(call.Item2);
        }
        SceneManagement.SceneManager.Load();
    }

    internal static void Clear()
    {
        objects.Clear();
        invokes.Clear();
        started.Clear();
        contacts.Clear();
    }

    // Dynamic bodies fall and are pushed out of solid boxes, one axis at a time.
    static void Move()
    {
        float dt = Time.fixedDeltaTime;
        var solids = Colliders().Where(c => !c.isTrigger).ToList();
        foreach (var rb in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(rb => rb != null).OrderBy(rb => !rb.isKinematic).ToList())
        {
            var box = rb.GetComponent<Collider2D>();
            if (!rb.isKinematic)
            {
                rb.velocity.y -= 9.81f * rb.gravityScale * dt;
            }
            for (int i = 0; i < 2; i++)
            {
                rb.transform.position[i] += rb.velocity[i] * dt;
                if (rb.isKinematic || box.isTrigger)
                {
                    continue;
                }
                foreach (var c in solids.Where(c => c != box && Overlap(box.bounds, c.bounds, -0.001f)))
                {
                    float other = c.transform.position[i], half = (box.size[i] + c.size[i]) / 2;
                    rb.transform.position[i] = rb.transform.position[i] < other ? other - half : other + half;
                    rb.velocity[i] = 0;
                }
            }
        }
    }

    static void Touch()
    {
        var now = new HashSet<(Collider2D, Collider2D)>();
        var all = Colliders();
        for (int i = 0; i < all.Count; i++)
        {
            foreach (var b in all.Skip(i + 1))
            {
                var a = all[i];
                if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Overlap(a.bounds, b.bounds, 0.01f))
                {
                    now.Add((a, b));
                    // Triggers get only OnTriggerEnter2D here; Unity also sends the Stay and Exit
                    // messages for them.
                    bool trigger = a.isTrigger || b.isTrigger, was = contacts.Contains((a, b));
                    if (!trigger || !was)
                    {
                        Send(a, b, trigger ? "OnTriggerEnter2D" : was ? "OnCollisionStay2D" : "OnCollisionEnter2D");
                    }
                }
            }
        }
        foreach (var (a, b) in contacts.Except(now).Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger))
        {
            Send(a, b, "OnCollisionExit2D");
        }
        contacts = now;
    }

    static void Send(Collider2D a, Collider2D b, string message)
    {
        foreach (var (to, other) in new[] { (a, b), (b, a) })
        {
            foreach (var m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                m.Send(message, message.Contains("Trigger") ? other : new Collision2D { collider = other });
            }
        }
    }
}
