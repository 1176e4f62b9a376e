// Stand-in for the Unity engine's services and simple components: Time, Debug, Application,
// Input, LayerMask, PlayerPrefs, Resources, Physics, Rigidbody, Collider, Animator, Camera and
// assets (not the real engine; no physics, audio or rendering). See README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  /// <summary>Advanced by EngineHost's frames.</summary>
  public static class Time
  {
    internal static double timeD;
    public static float time => (float)timeD;
    public static float deltaTime { get; private set; }
    public static float timeScale { get; set; } = 1;
    public static int frameCount { get; private set; }
    internal static void Reset() { timeD = 0; deltaTime = 0; timeScale = 1; frameCount = 0; }
    internal static void Advance(float dt) { frameCount++; deltaTime = dt * timeScale; timeD += deltaTime; }
  }

  /// <summary>Messages go to EngineHost.Logs and, with EngineHost.EchoLog, to the console.</summary>
  public static class Debug
  {
    static void Write(string kind, object message)
    {
      EngineHost.Logs.Add(kind + ": " + message);
      if (EngineHost.EchoLog) Console.WriteLine(kind + ": " + message);
    }
    public static void Log(object message, Object context = null) => Write("Log", message);
    public static void LogWarning(object message, Object context = null) => Write("Warning", message);
    public static void LogError(object message, Object context = null) => Write("Error", message);
    public static void LogException(Exception exception, Object context = null) => Write("Exception", exception);
    public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
  }

  public static class Application
  {
    /// <summary>The host always plays.</summary>
    public static bool isPlaying => true;
    public static bool isEditor => false;
    public static RuntimePlatform platform => EngineHost.Platform;
    public static string version => "1.0";
    /// <summary>No browser here: the URL is logged.</summary>
    public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
  }

  /// <summary>Mouse buttons are held and released by the host (EngineHost.HoldMouse); no keys or touches.</summary>
  public static class Input
  {
    internal static readonly bool[] held = new bool[3];
    public static bool GetMouseButton(int button) => held[button];
    internal static void Reset() => Array.Clear(held);
  }

  /// <summary>Besides the built-in layers, a name asked for the first time gets the next free layer from 8, as the game's settings would define it.</summary>
  public struct LayerMask
  {
    static readonly string[] names = new string[32];
    public static int NameToLayer(string layerName)
    {
      int i = Array.IndexOf(names, layerName);
      if (i < 0 && !string.IsNullOrEmpty(layerName) && (i = Array.IndexOf(names, null, 8)) >= 0) names[i] = layerName;
      return i;
    }
    public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    internal static void Reset()
    {
      Array.Clear(names);
      (names[0], names[1], names[2], names[4], names[5]) = ("Default", "TransparentFX", "Ignore Raycast", "Water", "UI");
    }
    static LayerMask() => Reset();
  }

  /// <summary>In memory; EngineHost.Reset clears it unless asked to keep it.</summary>
  public static class PlayerPrefs
  {
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();
    public static void SetString(string key, string value) => values[key] = value;
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteAll() => values.Clear();
    public static void Save() { }
  }

  /// <summary>
  /// Assets the host registered (EngineHost.Register). Asking a registered prefab for a component
  /// type gives its component; a Sprite nobody registered is a blank one named by its path; anything
  /// else unregistered is null.
  /// </summary>
  public static class Resources
  {
    internal static readonly Dictionary<string, Sprite> blanks = new Dictionary<string, Sprite>();
    internal static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim().Trim('/');
    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    public static Object Load(string path, Type type)
    {
      var key = Norm(path);
      if (EngineHost.assets.TryGetValue(key, out var a) && a)
      {
        if (type.IsInstanceOfType(a)) return a;
        if (a is GameObject g && g.GetComponent(type) is { } c) return c;
      }
      if (type != typeof(Sprite)) return null;
      if (!blanks.TryGetValue(key, out var s)) blanks[key] = s = new Sprite { name = path };
      return s;
    }
  }

  public static class RenderSettings
  {
    public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f);
  }

  public struct RaycastHit
  {
    public Vector3 point;
  }

  /// <summary>There is no physics: rays hit nothing.</summary>
  public static class Physics
  {
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5)
    {
      hitInfo = default;
      return false;
    }
  }

  /// <summary>No physics: moves set the transform directly.</summary>
  public class Rigidbody : Component
  {
    public void MovePosition(Vector3 position) => transform.position = position;
  }

  /// <summary>Nothing collides; the host delivers OnTriggerEnter with SendMessage.</summary>
  public class Collider : Component { }

  /// <summary>Keeps the parameter values set on it; nothing animates.</summary>
  public class Animator : Behaviour
  {
    readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
    public void SetInteger(string name, int value) => parameters[name] = value;
  }

  /// <summary>Renders nothing.</summary>
  public class Camera : Behaviour { }

  public class Texture : Object { }
  public class Texture2D : Texture { }
  public sealed class Sprite : Object { }

  public class Material : Object
  {
    [SerializeField] Texture m_MainTexture;
    public Texture mainTexture { get => m_MainTexture; set => m_MainTexture = value; }
  }
}
