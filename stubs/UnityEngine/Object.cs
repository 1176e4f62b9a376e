// Stand-in for the Unity engine's UnityEngine.Object, ScriptableObject, inspector attributes and
// enums (not the real engine); see README.
using System;

namespace UnityEngine
{
  /// <summary>A destroyed object compares equal to null (==, !=, bool), as in the engine.</summary>
  public class Object
  {
    static int nextId;
    readonly int id = ++nextId;
    string objName = "";
    internal bool destroyed, dying;

    public virtual string name { get => objName; set => objName = value; }
    public int GetInstanceID() => id;
    static bool Dead(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);
    public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
    public override int GetHashCode() => id;
    public override string ToString() => name + " (" + GetType().FullName + ")";

    /// <summary>A GameObject or Component copies its whole tree; see EngineHost.Clone.</summary>
    public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null, false);
    /// <summary>Under parent, keeping the original's local position.</summary>
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineHost.Clone(original, parent, false);
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)EngineHost.Clone(original, parent, worldPositionStays);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
      var copy = (T)EngineHost.Clone(original, null, false);
      var t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
      if (t is not null) { t.position = position; t.rotation = rotation; }
      return copy;
    }
    /// <summary>At the end of the current frame (or t seconds later); from host code between frames, at once.</summary>
    public static void Destroy(Object obj, float t = 0) => EngineHost.Destroy(obj, t);
    public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
    /// <summary>No scene loads here, so nothing to keep.</summary>
    public static void DontDestroyOnLoad(Object target) { }
  }

  public class ScriptableObject : Object
  {
    public static T CreateInstance<T>() where T : ScriptableObject
    {
      var so = (T)Activator.CreateInstance(typeof(T), true);
      EngineHost.CallMessage(so, "Awake");
      EngineHost.CallMessage(so, "OnEnable");
      return so;
    }
  }

  [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
  [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
  /// <summary>Base of inspector attributes; they do nothing here.</summary>
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
  public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height = 8) { } }
  public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
  public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
  public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
  [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CreateAssetMenuAttribute : Attribute
  {
    public string menuName { get; set; }
    public string fileName { get; set; }
    public int order { get; set; }
  }
  /// <summary>AddComponent first adds the required component when it is missing.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class RequireComponent : Attribute
  {
    public readonly Type m_Type0;
    public RequireComponent(Type type) { m_Type0 = type; }
  }

  public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
  public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
  public enum SystemLanguage
  {
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
    Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
    Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai,
    Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hindi
  }
}
