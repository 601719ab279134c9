// Stand-in for the Unity engine: the scene and its frames, time, input, settings and JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public static class Scene
{
    public static readonly List<GameObject> objects = new List<GameObject>();
    static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    static List<(MonoBehaviour owner, IEnumerator routine, float until)> waiting = new();

    public static void Play(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        MonoBehaviour[] behaviours = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
        // Only Start and Update are called, unlike Unity, which also sends Awake, OnEnable,
        // LateUpdate and others.
        foreach (MonoBehaviour behaviour in behaviours.Where(b => Live(b) && started.Add(b)))
            Call(behaviour, "Start");
        foreach (MonoBehaviour behaviour in behaviours.Where(b => Live(b) && started.Contains(b)))
            Call(behaviour, "Update");
        var resumed = waiting.Where(w => Live(w.owner)).ToList();
        waiting = resumed.Where(w => w.until > Time.time).ToList();
        foreach (var w in resumed.Except(waiting))
            Resume(w.owner, w.routine);
        Input.down.Clear();
        Input.axes.Clear();
    }

    public static void Clear()
    {
        objects.Clear();
        started.Clear();
        waiting.Clear();
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        try
        {
            if (routine.MoveNext())
                waiting.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    static bool Live(MonoBehaviour behaviour) => objects.Contains(behaviour.gameObject) && behaviour.gameObject.activeInHierarchy;

    static void Call(MonoBehaviour behaviour, string message)
    {
        try
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine(e.InnerException);
        }
    }
}

public class WaitForSeconds
{
    public readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Time
{
    public static float deltaTime, time;
}

public enum KeyCode
{
    A, D, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1
}

public static class Input
{
    public static readonly HashSet<string> down = new HashSet<string>();
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    /// <summary>
    /// Keys stay down only for the one frame they were entered, so GetKey acts like Unity's
    /// GetKeyDown instead of staying true while held.
    /// </summary>
    public static bool GetKey(KeyCode key) => down.Contains(key.ToString());
    public static bool GetKeyDown(string name) => down.Contains(name);
    public static bool GetMouseButtonDown(int button) => GetKey(KeyCode.Mouse0 + button);
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public static class Cursor
{
    public static bool visible = true;
}

public static class Application
{
    public static void Quit() => Environment.Exit(0);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
    public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
}

public static class PlayerPrefs
{
    const string file = "PlayerPrefs.json";
    static readonly Dictionary<string, string> prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new();

    public static string GetString(string key) => prefs.GetValueOrDefault(key, "");
    /// <summary>
    /// Ints and strings share one store, so GetInt parses whatever SetString saved, and each set
    /// writes the file at once; Unity keeps the types apart and saves on quit or Save.
    /// </summary>
    public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
    public static void SetInt(string key, int value) => SetString(key, value.ToString());

    public static void SetString(string key, string value)
    {
        prefs[key] = value;
        File.WriteAllText(file, JsonSerializer.Serialize(prefs));
    }
}

public static class JsonUtility
{
    public static T FromJson<T>(string json) => (T)Fill(JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }));

    static object Fill(object obj)
    {
        foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = field.GetValue(obj);
            if (value == null && field.FieldType.IsSerializable)
                field.SetValue(obj, value = field.FieldType == typeof(string) ? "" : Activator.CreateInstance(field.FieldType));
            foreach (object element in value as IList ?? new[] { value })
                Fill(element);
        }
        return obj;
    }
}
