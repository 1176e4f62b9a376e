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
    /// <summary>At the end of the current frame (or t seconds later); from host code between frames, at once.</summary>
    public static void Destroy(Object obj, float t = 0) => EngineHost.Destroy(obj, t);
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
  /// <summary>Base of inspector attributes; they do nothing here.</summary>
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
  public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height = 8) { } }
  [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CreateAssetMenuAttribute : Attribute
  {
    public string menuName { get; set; }
  }
  /// <summary>AddComponent first adds the required component when it is missing.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class RequireComponent : Attribute
  {
    public readonly Type m_Type0;
    public RequireComponent(Type type) { m_Type0 = type; }
  }

  public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
  public enum SystemLanguage { Catalan, English, Russian, Unknown }
}
