// A plain stand-in for the Unity engine, which can't run here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    /// <summary>
    /// Only a null reference is false here; in Unity a destroyed object also tests false, but
    /// Destroy in this stub leaves the object non-null.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
    {
        // Only tag and layer are carried over, so the copy is always active, unlike Unity, where
        // copying an inactive object gives an inactive copy.
        GameObject o = original.gameObject, g = new GameObject { tag = o.tag, layer = o.layer };
        List<Component> copies = o.components.Select(c => c is Transform ? g.transform : g.AddComponent(c.GetType())).ToList();
        for(int i = 0; i < copies.Count; i++)
        {
            foreach(FieldInfo f in copies[i].GetType().GetFields(Engine.Members))
            {
                object v = f.GetValue(o.components[i]);
                int own = o.components.IndexOf(v as Component);
                f.SetValue(copies[i], v == o ? g : own >= 0 ? copies[own] : v);
            }
        }
        g.transform.position = position;
        g.transform.rotation = rotation;
        return (T)copies[o.components.IndexOf(original)];
    }

    /// <summary>
    /// The object only leaves Engine.objects at the end of the step in which Time.time reaches its
    /// due time.
    /// </summary>
    public static void Destroy(GameObject obj, float t = 0) => obj.due = Time.time + t;
}

public class GameObject : Object
{
    public string tag;
    public int layer;
    public bool activeSelf = true;
    internal float due = float.MaxValue;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject()
    {
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        Component c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    public Vector3 position, localScale = new Vector3(1, 1, 1);
    public Quaternion rotation;
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }
    public Vector3 forward => Turn(0, 0, 1);
    public Vector3 right => Turn(1, 0, 0);
    public Vector3 up => Turn(0, 1, 0);

    public void Translate(float x, float y, float z) => position += Turn(x, y, z);

    /// <summary>
    /// Only pitch x and yaw y are applied; roll z is ignored, unlike Unity's rotations.
    /// </summary>
    Vector3 Turn(float x, float y, float z)
    {
        float p = eulerAngles.x * MathF.PI / 180, w = eulerAngles.y * MathF.PI / 180, h = y * MathF.Sin(p) + z * MathF.Cos(p);
        return new Vector3(x * MathF.Cos(w) + h * MathF.Sin(w), y * MathF.Cos(p) - z * MathF.Sin(p), h * MathF.Cos(w) - x * MathF.Sin(w));
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
}

public class Collider : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
}

public class Collision
{
    public GameObject gameObject;
}

public class AudioSource : Component
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
}

public class Material
{
    Dictionary<string, float> floats = new();
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats[name];
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    public static Vector3 operator *(float f, Vector3 a) => a * f;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";

    /// <summary>
    /// maxMagnitude is ignored and the length of current is kept, while Unity's version moves the
    /// length toward the target's by that amount.
    /// </summary>
    public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadians, float maxMagnitude)
    {
        float m = current.magnitude;
        Vector3 a = current * (1 / m), b = target * (1 / target.magnitude);
        float d = a.x * b.x + a.y * b.y + a.z * b.z;
        if(MathF.Acos(Math.Clamp(d, -1, 1)) <= maxRadians) return b * m;
        Vector3 p = b - a * d;
        if(p.magnitude < 1e-5f) p = new Vector3(-a.z, 0, a.x);
        return (a * MathF.Cos(maxRadians) + p * (MathF.Sin(maxRadians) / p.magnitude)) * m;
    }
}

// Held as Euler angles in degrees.
public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion LookRotation(Vector3 forward) => new Quaternion
    {
        eulerAngles = new Vector3(-MathF.Asin(forward.y / forward.magnitude) * 180 / MathF.PI, MathF.Atan2(forward.x, forward.z) * 180 / MathF.PI, 0)
    };
}

public struct Color
{
    public static Color red;
}

public static class Debug
{
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
}

public static class Mathf
{
    public static int RoundToInt(float f) => (int)MathF.Round(f);
}

public static class Random
{
    public static float value => System.Random.Shared.NextSingle();
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class Time
{
    public static float time, deltaTime, timeScale = 1;
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
}

public enum KeyCode { Return }

// Axes by name with their value, and held keys and buttons.
public static class Input
{
    public static Dictionary<string, float> held = new();
    internal static HashSet<string> last = new();
    public static float GetAxis(string name) => held.GetValueOrDefault(name);
    public static bool GetKey(KeyCode key) => held.ContainsKey(key.ToString());
    public static bool GetMouseButton(int button) => held.ContainsKey("Mouse" + button);
    public static bool GetButtonDown(string name) => held.ContainsKey(name) && !last.Contains(name);
    public static bool GetButtonUp(string name) => last.Contains(name) && !held.ContainsKey(name);
}

public static class Engine
{
    public static List<GameObject> objects = new();
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static HashSet<MonoBehaviour> started = new();
    static HashSet<(Collider, Collider)> touching = new();

    public static void Step(float dt)
    {
        if(SceneManager.next != null)
        {
            objects.Clear();
            SceneManager.active = SceneManager.next;
            SceneManager.next = null;
            SceneManager.builders[SceneManager.active]();
        }
        Call("Start");
        Time.deltaTime = dt * Time.timeScale;
        Time.time += Time.deltaTime;
        if(Time.timeScale > 0)
        {
            // FixedUpdate runs once per step with the step's own delta, not on Unity's separate
            // fixed timestep.
            Call("FixedUpdate");
            Physics();
        }
        Call("Update");
        objects.RemoveAll(g => g.due <= Time.time);
        Input.last = new(Input.held.Keys);
    }

    static void Physics()
    {
        GameObject[] live = objects.Where(g => g.activeSelf).ToArray();
        foreach(Rigidbody r in live.Select(g => g.GetComponent<Rigidbody>()).Where(r => r))
        {
            Transform t = r.transform;
            r.velocity.y -= 9.81f * Time.deltaTime;
            t.position += r.velocity * Time.deltaTime;
            if(t.position.y < 0)
            {
                t.position.y = 0;
                r.velocity.y = 0;
            }
        }
        Collider[] c = live.Select(g => g.GetComponent<Collider>()).Where(c => c).ToArray();
        HashSet<(Collider, Collider)> now = new();
        foreach(Collider a in c)
        {
            foreach(Collider b in c)
            {
                if(a == b || Vector3.Distance(a.transform.position, b.transform.position) > a.radius * a.transform.localScale.x + b.radius * b.transform.localScale.x) continue;
                bool enter = !touching.Contains((a, b));
                now.Add((a, b));
                // No OnTriggerExit, OnCollisionStay or OnCollisionExit messages are sent, and
                // neither side needs a Rigidbody, unlike Unity.
                if(a.isTrigger || b.isTrigger) Send(a.gameObject, enter ? "OnTriggerEnter" : "OnTriggerStay", b);
                else if(enter) Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
            }
        }
        touching = now;
    }

    static void Call(string message)
    {
        foreach(GameObject g in objects.ToArray()) Send(g, message);
    }

    static void Send(GameObject g, string message, params object[] args)
    {
        foreach(MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
        {
            if(g.activeSelf && (message != "Start" || started.Add(b))) b.GetType().GetMethod(message, Members)?.Invoke(b, args);
        }
    }
}
