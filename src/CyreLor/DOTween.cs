using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyreLor
{
  public enum Ease { Linear, InQuad }

  /// <summary>
  /// The project's tween runner: moves a value from where its getter reads it to an end value over a time,
  /// on the frame loop. A tween's speed is its own time scale times the global one.
  /// </summary>
  public static class DOTween
  {
    private class Tween
    {
      public Action<float> apply;
      public float duration, time, timeScale = 1;
      public Ease ease;
      public Action onComplete;
    }

    private static readonly Dictionary<string, Tween> tweens = new Dictionary<string, Tween>();
    private static float globalTimeScale = 1;
    private static int count;
    private static Runner runner;

    public static void GlobalTimeScale(float scale) => globalTimeScale = scale;

    /// <summary>Starts a tween and gives its id, which the setters below take.</summary>
    public static string To(Func<Vector2> getter, Action<Vector2> setter, Vector2 end, float duration)
    {
      if (runner == null)
      {
        // A new world: tweens of the old one are gone with their objects.
        tweens.Clear();
        runner = new GameObject("DOTween").AddComponent<Runner>();
      }
      Vector2 start = getter();
      string id = "tween" + ++count;
      tweens[id] = new Tween { duration = duration, apply = t => setter(start + (end - start) * t) };
      return id;
    }

    public static void SetTimeScale(string id, float scale) => Find(id, tween => tween.timeScale = scale);

    public static void SetEase(string id, Ease ease) => Find(id, tween => tween.ease = ease);

    public static void OnComplete(string id, Action action) => Find(id, tween => tween.onComplete = action);

    private static void Find(string id, Action<Tween> action)
    {
      if (tweens.TryGetValue(id, out var tween)) action(tween);
    }

    private static void Step(float deltaTime)
    {
      foreach (var pair in tweens.ToList())
      {
        var tween = pair.Value;
        tween.time += deltaTime * tween.timeScale * globalTimeScale;
        float t = tween.duration <= 0 ? 1 : Mathf.Clamp01(tween.time / tween.duration);
        tween.apply(tween.ease == Ease.InQuad ? t * t : t);
        if (t < 1) continue;
        tweens.Remove(pair.Key);
        tween.onComplete?.Invoke();
      }
    }

    private class Runner : MonoBehaviour
    {
      private void Update() => Step(Time.deltaTime);
    }
  }
}
