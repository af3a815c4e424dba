// A plain stand-in for the Unity engine: only what src/ calls, and a player's frame loop (Player.Frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => new();
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class LayerMask
{
    public static int NameToLayer(string layerName)
    {
        var lines = File.ReadAllLines(AppContext.BaseDirectory + "ProjectSettings/TagManager.asset");
        return lines.Select(l => l.Trim()).SkipWhile(l => l != "layers:").Skip(1).ToList().IndexOf("- " + layerName);
    }
}

public class RequireComponent(Type requiredComponent) : Attribute
{
    public Type requiredComponent = requiredComponent;
}

public class WaitForSeconds(float seconds)
{
    internal float seconds = seconds;
}

public class Object
{
    public string name;

    /// <summary>
    /// This clone is a new GameObject with only a Transform, the name plus (Clone), the position
    /// and the active flag, and passing a component throws. Unity copies the whole object with its
    /// components and children, and it also accepts components.
    /// </summary>
    public static Object Instantiate(Object original)
    {
        var source = original as GameObject ?? throw new ArgumentNullException(nameof(original));
        var copy = new GameObject(source.name + "(Clone)");
        copy.transform.position = source.transform.position;
        copy.SetActive(source.active);
        return copy;
    }
}

public class GameObject : Object
{
    internal static List<GameObject> scene = new();
    internal List<Component> components = new();
    internal bool active = true;
    public Transform transform;
    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public static GameObject Find(string name) => scene.Find(g => g.active && g.name == name);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (GetComponent(required.requiredComponent) == null)
                AddComponent(required.requiredComponent);
        }
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        if (active)
            Wake(component);
        return component;
    }

    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

    // Awake the first time the object is active, then OnEnable; OnDisable and no coroutines when inactive.
    public void SetActive(bool value)
    {
        if (value == active)
            return;
        active = value;
        foreach (var component in components.ToArray())
        {
            if (value)
                Wake(component);
            else if (component is MonoBehaviour behaviour && behaviour.enabled)
                behaviour.Call("OnDisable");
        }
        Player.coroutines.RemoveAll(c => !value && c.owner.gameObject == this);
    }

    void Wake(Component component)
    {
        if (component is not MonoBehaviour behaviour)
            return;
        if (!behaviour.awoken)
            behaviour.Call("Awake");
        behaviour.awoken = true;
        if (behaviour.enabled)
            behaviour.Call("OnEnable");
    }

    /// <summary>
    /// A name that no behaviour defines does nothing here. By default, Unity logs an error for a
    /// message with no receiver.
    /// </summary>
    public void SendMessage(string methodName)
    {
        foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
        {
            if (behaviour.Call(methodName) is IEnumerator routine)
                behaviour.StartCoroutine(routine);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public Collider collider => gameObject.GetComponent(typeof(Collider)) as Collider;

    public Component GetComponent(string type) => gameObject.components.Find(c => c.GetType().Name == type);
}

public class Transform : Component
{
    public Vector3 position;
}

public class Collider : Component
{
    public bool isTrigger;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
}

public class ParticleSystem : Component
{
    public int particleCount;

    public void Clear() => particleCount = 0;
}

public class Behaviour : Component
{
    /// <summary>
    /// This is a plain field in the stub, so changing it calls neither OnEnable nor OnDisable,
    /// unlike Unity.
    /// </summary>
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken;
    internal bool started;

    internal object Call(string methodName)
    {
        var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        return method?.Invoke(this, null);
    }

    public void StartCoroutine(IEnumerator routine) => Player.Resume(this, routine);
}

public static class Player
{
    internal static List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines = new();
    static float time;

    public static void Frame(float seconds)
    {
        time += seconds;
        var due = coroutines.FindAll(c => c.resumeAt <= time);
        foreach (var behaviour in GameObject.scene.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray())
        {
            if (!behaviour.started)
                behaviour.Call("Start");
            behaviour.started = true;
            behaviour.Call("Update");
        }
        foreach (var coroutine in due)
        {
            if (coroutines.Remove(coroutine))
                Resume(coroutine.owner, coroutine.routine);
        }
    }

    // Runs the routine up to its next yield: null waits for the next frame, WaitForSeconds for that long.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }
}
