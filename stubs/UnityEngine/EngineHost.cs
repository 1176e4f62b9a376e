// Stand-in for the Unity engine's player loop and scene loader (not the real engine): the one
// host class Unity does not have. It runs frames, copies object trees and holds registered assets.
// See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  /// <summary>
  /// The host's side of the engine: reset the world, run frames, set fields by name, register
  /// Resources assets, hold the mouse button, send pause. State is static (one world).
  /// </summary>
  public static class EngineHost
  {
    /// <summary>Seconds per frame for Frame() and Run.</summary>
    public static float FrameStep = 1f / 30f;
    /// <summary>Debug messages as "Log: ...", "Warning: ...", "Error: ...", "Exception: ...".</summary>
    public static readonly List<string> Logs = new List<string>();
    /// <summary>Exceptions thrown by scripts the engine called; they are logged and the frame goes on.</summary>
    public static readonly List<Exception> Errors = new List<Exception>();
    /// <summary>Also write Debug messages to the console.</summary>
    public static bool EchoLog = true;
    /// <summary>What Application.platform reports.</summary>
    public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;

    static readonly List<GameObject> objects = new List<GameObject>();
    static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<Invocation> invokes = new List<Invocation>();
    static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
    internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
    static bool inFrame;
    static double Now => Time.timeD;
    class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; public bool cancelled; }

    /// <summary>
    /// Destroys every object (OnDisable/OnDestroy run) and forgets assets, coroutines and invokes;
    /// rewinds Time, seeds Random, releases the mouse, clears the logs and (unless kept) PlayerPrefs.
    /// </summary>
    public static void Reset(int seed = 0, bool keepPlayerPrefs = false)
    {
      inFrame = false;
      foreach (var g in objects.ToArray()) if (g.transform.parentT is null) DestroyNow(g);
      objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear(); assets.Clear();
      Resources.blanks.Clear(); Logs.Clear(); Errors.Clear();
      Time.Reset(); Random.InitState(seed); Input.Reset(); LayerMask.Reset();
      Platform = RuntimePlatform.LinuxPlayer;
      if (!keepPlayerPrefs) PlayerPrefs.DeleteAll();
    }

    public static void Frame() => Frame(FrameStep);

    /// <summary>
    /// One frame: Time advances; Start for behaviours not started yet, Update, due invokes,
    /// coroutines, LateUpdate; then the destroys asked for during the frame.
    /// </summary>
    public static void Frame(float deltaTime)
    {
      inFrame = true;
      Time.Advance(deltaTime);
      var list = behaviours.ToArray();
      foreach (var b in list) if (Runs(b) && !b.started) { b.started = true; CallMessage(b, "Start"); }
      foreach (var b in list) if (Runs(b) && b.started) CallMessage(b, "Update");
      foreach (var e in invokes.ToArray())
      {
        if (e.cancelled || e.owner.destroyed) { e.cancelled = true; continue; }
        if (Now < e.at - 1e-5) continue;
        if (e.rate < 0) e.cancelled = true; else e.at += Math.Max(e.rate, 1e-4f);
        CallMessage(e.owner, e.method);
      }
      foreach (var c in coroutines.ToArray())
      {
        if (c.done) continue;
        if (c.owner.destroyed || !c.owner.go.Alive) c.done = true;
        else if (Time.frameCount > c.waitFrame && Now >= c.until - 1e-5 && (c.waitFor is null || c.waitFor.done)) Step(c);
      }
      foreach (var b in list) if (Runs(b) && b.started) CallMessage(b, "LateUpdate");
      inFrame = false;
      foreach (var p in pendingDestroys.ToArray())
        if (Now >= p.at - 1e-5) { pendingDestroys.Remove(p); DestroyNow(p.obj); }
      behaviours.RemoveAll(b => b.destroyed);
      objects.RemoveAll(g => g.destroyed);
      coroutines.RemoveAll(c => c.done);
      invokes.RemoveAll(e => e.cancelled);
    }

    /// <summary>Runs frames of FrameStep until the seconds have passed.</summary>
    public static void Run(float seconds)
    {
      for (int i = (int)Math.Ceiling(seconds / FrameStep - 1e-4); i > 0; i--) Frame();
    }

    static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.go.Alive;

    /// <summary>Sets a field of any visibility, searched up the base classes; numbers, enums, arrays and lists are converted.</summary>
    public static void SetField(object target, string field, object value)
    {
      var f = FindField(target.GetType(), field);
      f.SetValue(target, ConvertTo(value, f.FieldType));
    }

    public static T GetField<T>(object target, string field) => (T)FindField(target.GetType(), field).GetValue(target);

    static FieldInfo FindField(Type type, string name)
    {
      for (var t = type; t != null; t = t.BaseType)
        if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is { } f) return f;
      throw new MissingFieldException(type.Name, name);
    }

    static object ConvertTo(object value, Type type)
    {
      if (value == null || type.IsInstanceOfType(value)) return value;
      if (value is IEnumerable items && !(value is string))
      {
        var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
        foreach (var x in items) list.Add(ConvertTo(x, elem));
        if (!type.IsArray) return list;
        var a = Array.CreateInstance(elem, list.Count);
        list.CopyTo(a, 0);
        return a;
      }
      return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Registers an asset for Resources.Load. A GameObject becomes a prefab: its tree is kept out
    /// of the scene (no Awake, Start or Update) and serves as a template for Instantiate.
    /// </summary>
    public static void Register(string path, Object asset)
    {
      assets[Resources.Norm(path)] = asset;
      if (asset is GameObject g) g.transform.root.go.asset = true;
    }

    /// <summary>An empty prefab root out of the scene, to build (components get no Awake) and Register.</summary>
    public static GameObject NewPrefab(string name) => new GameObject(name) { asset = true };

    /// <summary>Input.GetMouseButton(button) is true from now until released.</summary>
    public static void HoldMouse(int button = 0) => Input.held[button] = true;
    public static void ReleaseMouse(int button = 0) => Input.held[button] = false;

    /// <summary>OnApplicationPause(paused) to every awake behaviour of an active object.</summary>
    public static void Pause(bool paused) => SendToAll("OnApplicationPause", paused, true);

    static void SendToAll(string message, object arg, bool hasArg)
    {
      foreach (var b in behaviours.ToArray()) if (!b.destroyed && b.awoken && b.go.Alive) Call(b, message, arg, hasArg);
    }

    // ---- objects and lifecycle ----

    internal static void Track(GameObject g) => objects.Add(g);

    internal static Component NewComponent(GameObject g, Type type)
    {
      var c = (Component)Activator.CreateInstance(type, true);
      c.go = g;
      g.components.Add(c);
      if (c is MonoBehaviour mb) behaviours.Add(mb);
      return c;
    }

    /// <summary>Awake once, then OnEnable if enabled.</summary>
    internal static void Enable(MonoBehaviour b)
    {
      if (b.destroyed || b.dying) return;
      if (!b.awoken) { b.awoken = true; CallMessage(b, "Awake"); }
      if (b.enabled && !b.live && !b.destroyed && b.go.Alive) { b.live = true; CallMessage(b, "OnEnable"); }
    }

    /// <summary>OnDisable if enabled; a deactivated object's coroutines stop too.</summary>
    internal static void Disable(MonoBehaviour b, bool deactivated)
    {
      if (b.live) { b.live = false; CallMessage(b, "OnDisable"); }
      if (deactivated) StopCoroutines(b);
    }

    internal static void ActivationChanged(GameObject g, bool before)
    {
      if (before != g.Alive) Walk(g, !before, true);
    }

    static void Walk(GameObject g, bool on, bool first)
    {
      if (!first && !g.activeSelfValue) return;
      foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
        if (!on) Disable(b, true);
        else if (g.Alive) Enable(b);
      foreach (var child in g.transform.children.ToArray()) Walk(child.go, on, false);
    }

    internal static void Destroy(Object obj, float t)
    {
      if (obj is null || obj.destroyed) return;
      if (t <= 0 && !inFrame) DestroyNow(obj);
      else pendingDestroys.Add((obj, Now + Math.Max(t, 0)));
    }

    /// <summary>OnDisable and OnDestroy run first (the object is still non-null there), then it is gone.</summary>
    internal static void DestroyNow(Object obj)
    {
      if (obj is null || obj.destroyed || obj.dying) return;
      if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
      obj.dying = true;
      var tree = obj is GameObject g ? g.GetComponentsInChildren<Transform>(true).Select(t => t.go).ToArray() : new GameObject[0];
      var all = obj is Component c ? new[] { c } : tree.SelectMany(x => x.components).ToArray();
      foreach (var b in all.OfType<MonoBehaviour>()) { b.dying = true; Disable(b, true); }
      foreach (var b in all.OfType<MonoBehaviour>()) if (b.awoken) CallMessage(b, "OnDestroy");
      foreach (var x in all)
      {
        x.destroyed = true;
        if (x is MonoBehaviour b) { StopCoroutines(b); CancelInvoke(b); }
      }
      if (obj is Component one) one.go.components.Remove(one);
      (obj as GameObject)?.transform.Attach(null);
      foreach (var x in tree) x.destroyed = true;
      obj.destroyed = true;
    }

    // ---- messages ----

    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

    static MethodInfo FindMethod(Type type, string name, int argCount)
    {
      if (methods.TryGetValue((type, name, argCount), out var m)) return m;
      for (var t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
        m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
             .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
      return methods[(type, name, argCount)] = m;
    }

    internal static bool CallMessage(object target, string name) => Call(target, name, null, false);

    /// <summary>With hasArg, name(arg) if declared with one fitting parameter, else name(); false if neither exists.</summary>
    static bool Call(object target, string name, object arg, bool hasArg)
    {
      var m = hasArg ? FindMethod(target.GetType(), name, 1) : null;
      var p = m?.GetParameters()[0].ParameterType;
      if (p != null && !(arg == null ? !p.IsValueType : p.IsInstanceOfType(arg))) m = null;
      bool withArg = m != null;
      m ??= FindMethod(target.GetType(), name, 0);
      if (m == null) return false;
      try { m.Invoke(target, withArg ? new[] { arg } : null); }
      catch (TargetInvocationException e) { Errors.Add(e.InnerException); Debug.LogException(e.InnerException); }
      return true;
    }

    internal static void SendMessage(GameObject g, string name, object value)
    {
      bool any = false;
      foreach (var b in g.GetComponents<MonoBehaviour>()) any |= Call(b, name, value, true);
      if (!any) Debug.LogError("SendMessage " + name + " has no receiver!");
    }

    // ---- coroutines and invokes ----

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
      if (owner.destroyed || !owner.go.Alive)
      {
        Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
        return null;
      }
      var c = new Coroutine(owner, routine);
      coroutines.Add(c);
      Step(c);
      return c;
    }

    /// <summary>Runs to the next wait: null (next frame), WaitForSeconds, a Coroutine; a yielded IEnumerator runs nested at once.</summary>
    static void Step(Coroutine c)
    {
      while (!c.done)
      {
        var top = c.stack.Peek();
        bool more;
        try { more = top.MoveNext(); }
        catch (Exception e) { Errors.Add(e); Debug.LogException(e); c.done = true; return; }
        if (c.done) return;
        if (!more)
        {
          c.stack.Pop();
          c.done = c.stack.Count == 0;
          continue;
        }
        var y = top.Current;
        if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
        c.waitFrame = Time.frameCount;
        c.until = y is WaitForSeconds w ? Now + w.seconds : 0;
        c.waitFor = y as Coroutine;
        return;
      }
    }

    internal static void StopCoroutines(MonoBehaviour owner)
    {
      foreach (var c in coroutines) if (ReferenceEquals(c.owner, owner)) c.done = true;
    }

    internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
    {
      if (FindMethod(owner.GetType(), method, 0) == null) Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
      else invokes.Add(new Invocation { owner = owner, method = method, at = Now + time, rate = rate });
    }

    internal static void CancelInvoke(MonoBehaviour owner)
    {
      foreach (var e in invokes) if (ReferenceEquals(e.owner, owner)) e.cancelled = true;
    }

    // ---- Instantiate ----

    /// <summary>
    /// Copies a GameObject's tree (or a Component's object's tree, giving the copy's component):
    /// same names (root gets "(Clone)"), tags, layers, active states and components, with their
    /// serialized fields copied (see CopyFields). Behaviours of the copy get Awake/OnEnable if it is
    /// active in the scene. Other assets copy their serialized fields.
    /// </summary>
    internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
    {
      if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
      var map = new Dictionary<Object, Object>();
      var src = original as GameObject ?? (original as Component)?.go;
      if (src == null)
      {
        var copy = (Object)Activator.CreateInstance(original.GetType(), true);
        CopyFields(original, copy, map, 0);
        copy.name = original.name + "(Clone)";
        if (copy is ScriptableObject) { CallMessage(copy, "Awake"); CallMessage(copy, "OnEnable"); }
        return copy;
      }
      var root = CopyTree(src, map);
      foreach (var pair in map) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
      root.name = src.name + "(Clone)";
      root.transform.Attach(parent);
      if (parent is null || worldPositionStays) { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; }
      if (root.Alive) Walk(root, true, true);
      return map[original];
    }

    static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
    {
      var g = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
      map[src] = g;
      map[src.transform] = g.transform;
      foreach (var c in src.components.Skip(1)) map[c] = NewComponent(g, c.GetType());
      foreach (var child in src.transform.children) CopyTree(child.go, map).transform.Attach(g.transform);
      return g;
    }

    static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

    /// <summary>
    /// Copies what the engine serializes: public or [SerializeField] fields (not readonly or
    /// [NonSerialized]) of primitives, strings, enums, engine structs, engine objects, [Serializable]
    /// classes and structs, and arrays or Lists of these. References into the copied tree go to the
    /// copies; lists, arrays and [Serializable] classes are copied. Other fields keep the new
    /// object's initial values.
    /// </summary>
    static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
    {
      for (var t = src.GetType(); t != typeof(object); t = t.BaseType)
      {
        if (!serialized.TryGetValue(t, out var fields))
          serialized[t] = fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
              && TypeOk(f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType))
            .ToArray();
        foreach (var f in fields) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
      }
    }

    static bool TypeOk(Type t)
    {
      if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
      if (t.IsGenericType || t.IsAbstract || t.IsArray || typeof(Delegate).IsAssignableFrom(t)) return false;
      return (t.IsValueType && t.Assembly == typeof(Object).Assembly) || (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
    }

    static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
    {
      if (v == null || v is string || v.GetType().IsValueType) return v;
      if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
      if (depth > 7) return null;
      if (v is IList l)
      {
        var n = v is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(v.GetType());
        for (int i = 0; i < l.Count; i++) if (v is Array) n[i] = CopyValue(l[i], map, depth + 1); else n.Add(CopyValue(l[i], map, depth + 1));
        return n;
      }
      var t = v.GetType();
      var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
        ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
      CopyFields(v, copy, map, depth + 1);
      return copy;
    }
  }
}
