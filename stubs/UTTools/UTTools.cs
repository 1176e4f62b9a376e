// Stand-in for the UTTools UI animation library (UTView, its animation sets, UTToolBox, UTDebug);
// not the real library. Nothing is drawn: a view keeps which of its animations play, and the
// values set on their items.
using System.Collections.Generic;
using UnityEngine;

namespace UTTools
{
  public enum UIAnimationEvent { Open, Enable, Disable, Custom1, Custom2, Custom3 }

  public enum DebugType { Temp }

  /// <summary>The animation a view plays for one event: its items' values, its length and whether it loops.</summary>
  [System.Serializable]
  public class UTAnimationSet
  {
    public UIAnimationEvent animationEvent;
    public bool cyclic;
    public float duration = 0.3f;
    public List<Vector4> values = new List<Vector4>();
    public bool isPlaying;
    /// <summary>How many times the set was started.</summary>
    public int played;
    internal float time;

    public void SetValueForItem(int index, Vector4 value)
    {
      while (values.Count <= index) values.Add(default);
      values[index] = value;
    }
  }

  /// <summary>A view that plays one animation set per UI event; a set that does not loop stops after its duration.</summary>
  public class UTView : MonoBehaviour
  {
    public int index;
    [SerializeField] private List<UTAnimationSet> sets = new List<UTAnimationSet>();

    public RectTransform Rect => (RectTransform)transform;

    public UTAnimationSet GetSet(UIAnimationEvent animationEvent)
    {
      var set = sets.Find(s => s.animationEvent == animationEvent);
      if (set == null) sets.Add(set = new UTAnimationSet { animationEvent = animationEvent });
      return set;
    }

    public void PlayAnimation(UIAnimationEvent animationEvent)
    {
      var set = GetSet(animationEvent);
      set.isPlaying = true;
      set.time = 0;
      set.played++;
    }

    public void StopCyclicAnimations()
    {
      foreach (var set in sets) if (set.cyclic) set.isPlaying = false;
    }

    private void Update()
    {
      foreach (var set in sets)
      {
        if (!set.isPlaying || set.cyclic) continue;
        set.time += Time.deltaTime;
        if (set.time >= set.duration) set.isPlaying = false;
      }
    }
  }

  public static class UTToolBox
  {
    public static Color SetAlpha(Color color, float alpha) => new Color(color.r, color.g, color.b, alpha);
  }

  public static class UTDebug
  {
    public static void Log(DebugType type, string format, params object[] args) => Debug.Log("[" + type + "] " + string.Format(format, args));
  }
}
