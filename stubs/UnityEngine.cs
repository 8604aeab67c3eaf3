// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts call, and what the
// host needs to play a scene. There is no renderer, physics engine, sound device or animation system.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class SerializeField : Attribute { }

public class Object
{
    public string name;

    // Copies the object with its components and children into the scene. The copy's fields that
    // pointed at parts of the original point at the copy's parts; its components wake at once.
    public static GameObject Instantiate(GameObject original)
    {
        var map = new Dictionary<object, object>();
        GameObject copy = Copy(original, map);
        foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            for (Type t = c.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is object value && map.TryGetValue(value, out object part))
                        f.SetValue(c, part);
        foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy))
            SceneManager.Wake(b);
        return copy;
    }

    static GameObject Copy(GameObject original, Dictionary<object, object> map)
    {
        // The copy keeps the original's name, unlike Unity, which appends (Clone) to it.
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.SetActive(original.activeSelf);
        copy.transform.position = original.transform.position;
        copy.transform.rotation = original.transform.rotation;
        map[original] = copy;
        map[original.transform] = copy.transform;
        foreach (Component c in original.components)
            copy.components.Add((Component)(map[c] = c.Clone()));
        foreach (Transform child in original.transform.children)
            Copy(child.gameObject, map).transform.SetParent(copy.transform);
        return copy;
    }

    /// <summary>
    /// Only a GameObject can be destroyed here, since any other Object fails the cast. With no
    /// delay it leaves the scene at once, unlike Unity, which also destroys components and delays
    /// destruction until after the current Update loop.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) => SceneManager.Destroy((GameObject)obj, t);

    public static T FindObjectOfType<T>() where T : Component =>
        SceneManager.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();
    internal bool inScene = true;
    bool active = true;

    // Made at run time, it joins the scene.
    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        SceneManager.objects.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) =>
        SceneManager.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

    /// <summary>
    /// A component without the method is skipped, and an object with none gives no error, unlike
    /// Unity, which by default logs an error when nothing receives the message.
    /// </summary>
    public void SendMessage(string methodName, object value)
    {
        foreach (Component c in components.ToList())
            c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, new[] { value });
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    internal Component Clone() => (Component)MemberwiseClone();
}

public class Transform : Component
{
    /// <summary>
    /// Position and rotation are kept per object with no parent space, so moving a parent leaves
    /// its children where they are, unlike Unity's transforms.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation = new Quaternion(0, 0, 0, 1);
    public Transform parent { get; private set; }
    internal readonly List<Transform> children = new List<Transform>();
    public int childCount => children.Count;

    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
    }

    public void Translate(Vector3 translation) => position = position + rotation * translation;
    public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
}

public class MonoBehaviour : Component
{
    internal bool awake, started;

    public void StartCoroutine(IEnumerator routine) => SceneManager.Resume(this, routine);
    public void StopAllCoroutines() => SceneManager.coroutines.RemoveAll(c => c.owner == this);
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Collider : Component { }
public class AudioClip : Object { }

// Stands in for the sound device: plays nothing.
public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip, float volumeScale) { }
}

// Stands in for the animation system: plays nothing.
public class Animator : Component
{
    public void SetTrigger(string name) { }
}

public static class Time
{
    public static float deltaTime;
    public static float fixedDeltaTime = 0.02f;
}

public static class Random
{
    static readonly System.Random generator = new System.Random();
    public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
}

public static class Mathf
{
    public static float Round(float f) => (float)Math.Round(f);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        t = Math.Clamp(t, 0f, 1f);
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    // Rotates z degrees about z, then x about x, then y about y.
    public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

    // Degrees in 0-360 for Euler's order: z, then x, then y.
    public Vector3 eulerAngles => new Vector3(Deg(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
        Deg(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))), Deg(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
    static float Deg(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);

    static Quaternion Axis(float ax, float ay, float az, float degrees)
    {
        float s = (float)Math.Sin(degrees * Math.PI / 360);
        return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
        return new Vector3(p.x, p.y, p.z);
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
}

// Values last between runs: Save writes them to the file that the PLAYERPREFS_FILE setting names
// (playerprefs.txt in the working folder without it), and the first read loads that file.
public static class PlayerPrefs
{
    static Dictionary<string, string> values;
    static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

    static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
        : new Dictionary<string, string>();

    public static bool HasKey(string key) => Values.ContainsKey(key);
    public static int GetInt(string key) => HasKey(key) ? int.Parse(values[key]) : 0;
    public static float GetFloat(string key) => HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : 0;
    public static string GetString(string key) => HasKey(key) ? values[key] : "";
    public static void SetInt(string key, int value) => Values[key] = value.ToString();
    public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
    public static void SetString(string key, string value) => Values[key] = value;
    public static void DeleteAll() => values = new Dictionary<string, string>();
    public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value));
}
