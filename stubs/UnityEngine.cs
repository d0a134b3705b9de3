// Stand-in for the Unity engine (namespace UnityEngine): there is no Unity here. It holds the members the
// game's scripts call, with Unity's meaning, and Player, the player's frame loop that the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
  }

  public struct Color
  {
    public float r, g, b, a;

    public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
  }

  public static class Mathf
  {
    public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
    public static float Floor(float f) { return (float)Math.Floor(f); }
  }

  public static class Random
  {
    private static System.Random _random = new System.Random();

    public static void InitState(int seed) { _random = new System.Random(seed); }
    /// <summary>The upper bound is excluded.</summary>
    public static int Range(int min, int max) { return _random.Next(min, max); }
    /// <summary>Both bounds are included.</summary>
    public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
  }

  public static class Time
  {
    /// <summary>
    /// Here deltaTime is a fixed, writable 0.02 seconds. In Unity it is read-only and follows each
    /// frame's real length.
    /// </summary>
    public static float deltaTime = 0.02f;
  }

  public class AudioClip
  {
  }

  /// <summary>There is no sound device: a source only records what it played.</summary>
  public class AudioSource : MonoBehaviour
  {
    public readonly List<string> Played = new List<string>();

    public void Play() { Played.Add("Play"); }
    public void Stop() { Played.Add("Stop"); }
    public void PlayOneShot(AudioClip clip) { Played.Add("PlayOneShot"); }
  }

  public class WaitForSeconds
  {
    public readonly float Seconds;

    public WaitForSeconds(float seconds) { Seconds = seconds; }
  }

  public class Coroutine
  {
    internal IEnumerator Routine;
    internal float ResumeAt;
    internal int Frame;
  }

  public static class PlayerPrefs
  {
    private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

    public static int GetInt(string key, int defaultValue = 0) { return Values.ContainsKey(key) ? int.Parse(Values[key]) : defaultValue; }
    public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
    public static string GetString(string key, string defaultValue = "") { return Values.ContainsKey(key) ? Values[key] : defaultValue; }
    public static void SetString(string key, string value) { Values[key] = value; }
    public static void DeleteAll() { Values.Clear(); }

    /// <summary>Unity's player keeps the values between runs; here the start loads and saves them as key=value lines.</summary>
    public static void Load(string path)
    {
      if (!File.Exists(path)) return;
      foreach (var line in File.ReadAllLines(path))
      {
        var i = line.IndexOf('=');
        if (i > 0) Values[line.Substring(0, i)] = line.Substring(i + 1);
      }
    }

    public static void Save(string path)
    {
      File.WriteAllLines(path, Values.Select(v => v.Key + "=" + v.Value));
    }
  }

  public static class Application
  {
    public static void LoadLevel(string name) { Player.PendingLevel = name; }
  }

  public enum KeyCode
  {
    JoystickButton0
  }

  /// <summary>Answers with what the start sets: the pads plugged in, the axes and the keys held.</summary>
  public static class Input
  {
    public static string[] JoystickNames = new string[0];
    public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
    public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();

    public static string[] GetJoystickNames() { return JoystickNames; }
    public static float GetAxisRaw(string axis) { return Axes.TryGetValue(axis, out var value) ? value : 0; }
    public static bool GetKey(KeyCode key) { return Keys.Contains(key); }
  }

  public class Transform
  {
    public GameObject gameObject;
    /// <summary>
    /// Here this is a plain field, so setting it keeps localPosition and the world position moves.
    /// Unity's parent setter keeps the world position instead.
    /// </summary>
    public Transform parent;
    public Vector3 localPosition;

    public Vector3 position
    {
      get { return parent == null ? localPosition : parent.position + localPosition; }
      set { localPosition = parent == null ? value : value - parent.position; }
    }
  }

  public class GameObject
  {
    public string name;
    public readonly Transform transform;
    internal readonly List<Component> Components = new List<Component>();
    private bool _active = true;

    public GameObject(string name)
    {
      this.name = name;
      transform = new Transform { gameObject = this };
      Player.Objects.Add(this);
    }

    public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    /// <summary>
    /// Only the flag changes. Unity runs OnEnable or OnDisable, and Awake on first activation, at
    /// once; here a newly active object's scripts wake on the next Player.Frame.
    /// </summary>
    public void SetActive(bool value) { _active = value; }

    /// <summary>
    /// Unity calls Awake inside AddComponent on an active object. Here Awake and Start wait for the
    /// next Player.Frame.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
      var component = new T { gameObject = this };
      Components.Add(component);
      if (component is MonoBehaviour behaviour) Player.Behaviours.Add(behaviour);
      return component;
    }

    public T GetComponent<T>() where T : class { return Components.OfType<T>().FirstOrDefault(); }

    /// <summary>
    /// A message that no component has is silently ignored here, while Unity logs an error by
    /// default.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
      foreach (var component in Components.ToList()) Player.Call(component, methodName, value);
    }

    public static GameObject Find(string name) { return Player.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
  }

  public class Component
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }

    public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
  }

  public class MonoBehaviour : Component
  {
    public bool enabled = true;
    internal bool Started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
      var coroutine = new Coroutine { Routine = routine };
      Player.Step(coroutine);
      return coroutine;
    }
  }

  /// <summary>
  /// The player's loop. A frame at a fixed step of game time: Awake then Start for the components of active objects
  /// that have not started, Update, the coroutines, LateUpdate, then the level that was asked for is loaded.
  /// </summary>
  public static class Player
  {
    public static readonly List<GameObject> Objects = new List<GameObject>();
    internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
    private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
    private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
    internal static string PendingLevel;
    private static float _time;
    private static int _frame;

    public static string Level { get; private set; }

    public static void Register(string level, Action builder) { Builders[level] = builder; }

    public static void Frame()
    {
      _frame++;
      _time += Time.deltaTime;
      var starting = Behaviours.Where(b => !b.Started && b.gameObject.activeInHierarchy).ToList();
      starting.ForEach(b => b.Started = true);
      starting.ForEach(b => Call(b, "Awake"));
      starting.ForEach(b => Call(b, "Start"));
      Each("Update");
      foreach (var coroutine in Coroutines.ToList())
      {
        if (coroutine.Frame < _frame && _time >= coroutine.ResumeAt) Step(coroutine);
      }
      Each("LateUpdate");
      if (PendingLevel != null) Load();
    }

    public static void Run(float seconds)
    {
      for (var t = 0f; t < seconds; t += Time.deltaTime) Frame();
    }

    internal static void Step(Coroutine coroutine)
    {
      Coroutines.Remove(coroutine);
      if (!coroutine.Routine.MoveNext()) return;
      var wait = coroutine.Routine.Current as WaitForSeconds;
      coroutine.ResumeAt = _time + (wait == null ? 0 : wait.Seconds);
      coroutine.Frame = _frame;
      Coroutines.Add(coroutine);
    }

    internal static void Call(Component component, string methodName, object value = null)
    {
      var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if (method != null) method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
    }

    internal static void Remove(MonoBehaviour behaviour)
    {
      behaviour.gameObject.Components.Remove(behaviour);
      Behaviours.Remove(behaviour);
    }

    private static void Each(string methodName)
    {
      foreach (var behaviour in Behaviours.ToList())
      {
        if (behaviour.Started && behaviour.enabled && behaviour.gameObject.activeInHierarchy && behaviour.gameObject.Components.Contains(behaviour)) Call(behaviour, methodName);
      }
    }

    private static void Load()
    {
      Level = PendingLevel;
      PendingLevel = null;
      // The old objects are dropped without the OnDisable or OnDestroy calls that Unity makes when
      // a scene unloads.
      Objects.Clear();
      Behaviours.Clear();
      Coroutines.Clear();
      Builders[Level]();
    }
  }
}

namespace UnityEngine.UI
{
  // Reel.cs names this namespace; none of its types is used.
  internal class Placeholder
  {
  }
}
