// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the scene the host plays, with
// its objects, clock, frames, coroutines and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
    static readonly List<(GameObject obj, double due)> destroys = new List<(GameObject, double)>();
    static double clock;

    // Empties the scene and resets its clock, as loading another scene does.
    public static void NewScene()
    {
        objects.ForEach(o => o.inScene = false);
        objects.Clear();
        coroutines.Clear();
        destroys.Clear();
        clock = 0;
    }

    // A prefab is a GameObject kept out of the scene, with its children.
    public static void MakePrefab(GameObject root)
    {
        root.inScene = false;
        objects.Remove(root);
        foreach (Transform child in root.transform.children)
            MakePrefab(child.gameObject);
    }

    // One frame of dt seconds.
    public static void Frame(float dt)
    {
        Time.deltaTime = dt;
        Behaviours().ForEach(Wake);
        List<MonoBehaviour> live = Behaviours();
        foreach (MonoBehaviour b in live.Where(b => !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }
        live.ForEach(b => Call(b, "Update"));
        foreach (var c in coroutines.Where(c => c.due <= clock + 1e-6).ToList())
        {
            coroutines.Remove(c);
            if (c.owner.gameObject.inScene) Resume(c.owner, c.routine);
        }
        live.ForEach(b => Call(b, "LateUpdate"));
        // Unity calls OnGUI for its layout event and again for its repaint event.
        live.ForEach(b => Call(b, "OnGUI"));
        live.ForEach(b => Call(b, "OnGUI"));
        foreach (var d in destroys.Where(d => d.due <= clock + 1e-6).ToList())
        {
            destroys.Remove(d);
            Destroy(d.obj, 0);
        }
        clock += dt;
    }

    static List<MonoBehaviour> Behaviours() =>
        objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    static void Call(MonoBehaviour b, string method)
    {
        if (b.gameObject.inScene && b.gameObject.activeInHierarchy)
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);
    }

    internal static void Wake(MonoBehaviour b)
    {
        if (b.awake) return;
        b.awake = true;
        Call(b, "Awake");
    }

    // Runs the coroutine to its next yield; a WaitForSeconds resumes it when the clock has gone that far.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            coroutines.Add((owner, routine, clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    // Removes the object and its children from the scene t seconds from now.
    internal static void Destroy(GameObject obj, float t)
    {
        if (t > 0)
        {
            destroys.Add((obj, clock + t));
            return;
        }
        obj.transform.SetParent(null);
        MakePrefab(obj);
    }
}
