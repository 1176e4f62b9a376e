// Stand-in for the Unity engine's GameObject, Component, Transform and RectTransform: an object
// tree with activation, components and sibling order (not the real engine); see README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public sealed class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    /// <summary>Set on a prefab root: its tree stays out of the scene and never runs.</summary>
    internal bool asset;
    internal bool activeSelfValue = true;

    public GameObject(string name) : this(name, false) { }
    public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
    {
      foreach (var t in components) AddComponent(t);
    }
    internal GameObject(string name, bool rect)
    {
      this.name = name;
      components.Add(rect ? new RectTransform { go = this } : new Transform { go = this });
      EngineHost.Track(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf => activeSelfValue;
    public bool activeInHierarchy => activeSelfValue && (transform.parentT is null || transform.parentT.go.activeInHierarchy);
    internal bool InScene => !destroyed && !transform.root.go.asset;
    /// <summary>Active in the scene: its behaviours get the lifecycle.</summary>
    internal bool Alive => InScene && activeInHierarchy;

    public void SetActive(bool value)
    {
      if (activeSelfValue == value) return;
      bool before = Alive;
      activeSelfValue = value;
      EngineHost.ActivationChanged(this, before);
    }

    /// <summary>
    /// Any string is accepted here, unlike Unity, which throws when the tag is not defined in the
    /// project's tag list.
    /// </summary>
    public string tag { get; set; } = "Untagged";
    public bool CompareTag(string tag) => this.tag == tag;
    /// <summary>
    /// Any int is stored here, unlike Unity, which rejects layers outside 0 to 31 with an error.
    /// </summary>
    public int layer { get; set; }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    /// <summary>Awake (and OnEnable) run at once when the object is active in the scene, else when it first is.</summary>
    public Component AddComponent(Type type)
    {
      if (typeof(Transform).IsAssignableFrom(type))
      {
        if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ConvertToRect();
        return transform;
      }
      foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
        if (GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
      var c = EngineHost.NewComponent(this, type);
      if (c is MonoBehaviour mb && Alive) EngineHost.Enable(mb);
      return c;
    }

    /// <summary>Interfaces work too.</summary>
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    /// <summary>Depth first from this object; inactive objects only with includeInactive.</summary>
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
      var list = new List<T>();
      Collect(this, includeInactive, list);
      return list.ToArray();
    }
    static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
    {
      if (!includeInactive && !g.activeInHierarchy) return;
      list.AddRange(g.components.OfType<T>());
      foreach (var child in g.transform.children) Collect(child.go, includeInactive, list);
    }

    /// <summary>Calls the named method (any visibility) on each MonoBehaviour here: methodName(value) if it takes one, else methodName().</summary>
    public void SendMessage(string methodName, object value = null)
      => EngineHost.SendMessage(this, methodName, value);
  }

  public class Component : Object
  {
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go?.name ?? base.name; set { if (go is null) base.name = value; else go.name = value; } }
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string tag) => go.CompareTag(tag);
    public T GetComponent<T>() => go.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
  }

  /// <summary>Position, rotation and scale in a tree; children keep their sibling order.</summary>
  public class Transform : Component
  {
    internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();
    [SerializeField] Vector3 m_LocalPosition;
    [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
    [SerializeField] Vector3 m_LocalScale = Vector3.one;
    internal Transform() { }

    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
    public Vector3 position
    {
      get => parentT is null ? m_LocalPosition : parentT.TransformPoint(m_LocalPosition);
      set => m_LocalPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
      get => parentT is null ? m_LocalRotation : parentT.rotation * m_LocalRotation;
      set => m_LocalRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 TransformPoint(Vector3 p)
    {
      var v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
      return parentT is null ? v : parentT.TransformPoint(v);
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
      var v = Quaternion.Inverse(m_LocalRotation) * ((parentT is null ? p : parentT.InverseTransformPoint(p)) - m_LocalPosition);
      return Vector3.Scale(v, new Vector3(Inv(m_LocalScale.x), Inv(m_LocalScale.y), Inv(m_LocalScale.z)));
    }
    static float Inv(float s) => s == 0 ? 0 : 1 / s;

    public Transform parent { get => parentT; set => SetParent(value); }
    public Transform root => parentT is null ? this : parentT.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    /// <summary>A child by name (inactive ones too), or a path of names separated by '/'.</summary>
    public Transform Find(string n)
    {
      var t = this;
      foreach (var part in n.Split('/')) if ((t = t.children.FirstOrDefault(c => c.go.name == part)) is null) break;
      return t;
    }

    public void SetParent(Transform p) => SetParent(p, true);
    /// <summary>worldPositionStays keeps world position and rotation (not scale).</summary>
    public void SetParent(Transform p, bool worldPositionStays)
    {
      for (var t = p; t is not null; t = t.parentT) if (t == this) { Debug.LogError("Can't parent a transform to itself or its child."); return; }
      var (wp, wr, before) = (position, rotation, go.Alive);
      Attach(p);
      // Only position and rotation are restored here, unlike Unity, which also changes localScale
      // so that the world scale stays.
      if (worldPositionStays) { position = wp; rotation = wr; }
      EngineHost.ActivationChanged(go, before);
    }
    /// <summary>Moves under p as its last child, with no lifecycle calls.</summary>
    internal void Attach(Transform p)
    {
      parentT?.children.Remove(this);
      parentT = p;
      p?.children.Add(this);
    }

    /// <summary>
    /// A root always gives 0 here, unlike Unity, where a root's index is its place among the
    /// scene's root objects.
    /// </summary>
    public int GetSiblingIndex() => parentT?.children.IndexOf(this) ?? 0;
    public void SetSiblingIndex(int index)
    {
      // Roots are left unmoved here, unlike Unity, which reorders them among the scene's root
      // objects.
      if (parentT is null) return;
      parentT.children.Remove(this);
      parentT.children.Insert(Math.Clamp(index, 0, parentT.children.Count), this);
    }
    public void SetAsFirstSibling() => SetSiblingIndex(0);
    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

    /// <summary>Swaps in a RectTransform, as adding a UI component does.</summary>
    internal void ConvertToRect()
    {
      var rt = new RectTransform { go = go, parentT = parentT, m_LocalPosition = m_LocalPosition, m_LocalRotation = m_LocalRotation, m_LocalScale = m_LocalScale };
      rt.children.AddRange(children);
      foreach (var c in children) c.parentT = rt;
      if (parentT is not null) parentT.children[parentT.children.IndexOf(this)] = rt;
      go.components[0] = rt;
      destroyed = true;
    }
  }

  /// <summary>A UI transform; rect follows the parent's rect through the anchors.</summary>
  public sealed class RectTransform : Transform
  {
    [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
    [SerializeField] Vector2 m_AnchoredPosition, m_SizeDelta = new Vector2(100, 100);
    internal RectTransform() { }
    public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
    public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    public Rect rect
    {
      get
      {
        var ps = parentT is RectTransform p ? p.rect.size : Vector2.zero;
        var size = m_SizeDelta + new Vector2(ps.x * (m_AnchorMax.x - m_AnchorMin.x), ps.y * (m_AnchorMax.y - m_AnchorMin.y));
        return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
      }
    }
  }
}
