// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UIBehaviour,
// RectOffset): components that keep their values and call their listeners, with no layout or
// drawing (not the real engine). See README.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
  public delegate void UnityAction();

  /// <summary>Listeners added at run time are not copied by Instantiate, as in the engine.</summary>
  [Serializable]
  public class UnityEvent
  {
    readonly List<UnityAction> calls = new List<UnityAction>();
    public void AddListener(UnityAction call) => calls.Add(call);
    public void RemoveAllListeners() => calls.Clear();
    public void Invoke() { foreach (var c in calls.ToArray()) c(); }
  }

  public delegate void UnityAction<T0>(T0 arg0);

  [Serializable]
  public class UnityEvent<T0>
  {
    readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
    public void AddListener(UnityAction<T0> call) => calls.Add(call);
    public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
  }
}

namespace UnityEngine.EventSystems
{
  /// <summary>Base of the UI components; adding one turns the Transform into a RectTransform.</summary>
  [RequireComponent(typeof(RectTransform))]
  public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine
{
  [Serializable]
  public class RectOffset
  {
    [SerializeField] int m_Left, m_Right, m_Top, m_Bottom;
    public RectOffset() { }
    public RectOffset(int left, int right, int top, int bottom) { m_Left = left; m_Right = right; m_Top = top; m_Bottom = bottom; }
    public int left { get => m_Left; set => m_Left = value; }
    public int right { get => m_Right; set => m_Right = value; }
    public int top { get => m_Top; set => m_Top = value; }
    public int bottom { get => m_Bottom; set => m_Bottom = value; }
  }
}

namespace UnityEngine.UI
{
  public abstract class Graphic : UIBehaviour
  {
    [SerializeField] Color m_Color = Color.white;
    public virtual Color color { get => m_Color; set => m_Color = value; }
    public RectTransform rectTransform => transform as RectTransform;
  }

  public class Image : Graphic
  {
    [SerializeField] Sprite m_Sprite;
    [SerializeField] float m_FillAmount = 1;
    Sprite m_OverrideSprite;
    public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    /// <summary>Shown instead of sprite when set; reads back sprite when not.</summary>
    public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
    public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
  }

  public class Selectable : UIBehaviour
  {
    [SerializeField] bool m_Interactable = true;
    public bool interactable { get => m_Interactable; set => m_Interactable = value; }
  }

  public class Button : Selectable
  {
    [Serializable] public class ButtonClickedEvent : UnityEvent { }
    [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
    public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
  }

  public class Slider : Selectable
  {
    [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
    /// <summary>Kept between minValue and maxValue.</summary>
    public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
  }

  /// <summary>Keeps its settings; nothing scrolls.</summary>
  public class ScrollRect : UIBehaviour
  {
    public Vector2 normalizedPosition { get; set; }
  }

  public class ToggleGroup : UIBehaviour
  {
    readonly List<Toggle> m_Toggles = new List<Toggle>();
    internal void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
    internal void NotifyToggleOn(Toggle on) { foreach (var t in m_Toggles.ToArray()) if (t != on && t != null) t.isOn = false; }
  }

  /// <summary>Turning a toggle on turns the others of its group off; each change calls onValueChanged.</summary>
  public class Toggle : Selectable
  {
    [Serializable] public class ToggleEvent : UnityEvent<bool> { }
    [SerializeField] bool m_IsOn;
    [SerializeField] ToggleGroup m_Group;
    [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
    public ToggleEvent onValueChanged => m_OnValueChanged;
    public ToggleGroup group { get => m_Group; set { m_Group = value; if (value != null) value.RegisterToggle(this); } }
    public bool isOn
    {
      get => m_IsOn;
      set
      {
        if (m_IsOn == value) return;
        m_IsOn = value;
        if (value && m_Group != null) m_Group.NotifyToggleOn(this);
        m_OnValueChanged.Invoke(value);
      }
    }
  }

  /// <summary>Layout groups keep their settings; children are not laid out.</summary>
  public abstract class LayoutGroup : UIBehaviour
  {
    [SerializeField] protected RectOffset m_Padding = new RectOffset();
    public RectOffset padding { get => m_Padding; set => m_Padding = value; }
  }

  public class GridLayoutGroup : LayoutGroup
  {
    [SerializeField] Vector2 m_CellSize = new Vector2(100, 100), m_Spacing;
    [SerializeField] int m_ConstraintCount = 2;
    public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
    public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }
    public int constraintCount { get => m_ConstraintCount; set => m_ConstraintCount = Math.Max(1, value); }
  }
}
