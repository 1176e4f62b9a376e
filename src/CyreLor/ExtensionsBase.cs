/*
 * Keeps one live service object per StaticType and routes subscriptions, messages and data lookups
 * to it. The rest is small helpers used across the framework. A static registers itself, callers
 * find it through Instance, and a missing or destroyed static turns each call into a null result
 * or a logged warning rather than an exception. The data helpers reach the profile and references
 * through the Data static, so they return null until that static is registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace CyreLor
{
  /// <summary>
  /// The statics' registry and the framework's extension helpers. Every helper on an enum can also be
  /// called as a plain static: <c>ExtensionsBase.Reaction(StaticType.UI, ...)</c>.
  /// </summary>
  public static partial class ExtensionsBase
  {
    private static readonly Dictionary<StaticType, StaticBehaviour> statics = new Dictionary<StaticType, StaticBehaviour>();

    /// <summary>
    /// A second static of the same type replaces the first, so the latest registration wins.
    /// </summary>
    internal static void Register(StaticBehaviour behaviour) => statics[behaviour.StaticType] = behaviour;

    internal static void Unregister(StaticBehaviour behaviour)
    {
      // The reference comparison keeps an older static that is being torn down from removing the
      // replacement registered after it.
      if (statics.TryGetValue(behaviour.StaticType, out var current) && current == (object)behaviour) statics.Remove(behaviour.StaticType);
    }

    #region Statics

    public static T Instance<T>(this StaticType type) where T : class
    {
      // An unknown type, a destroyed static, or one not of type T all yield null.
      statics.TryGetValue(type, out var behaviour);
      // A destroyed static compares equal to null and is gone from the registry in effect.
      return behaviour == null ? null : behaviour as T;
    }

    public static void AddSubscriber(this StaticType type, ISubscriber subscriber)
    {
      var behaviour = type.Instance<StaticBehaviour>();
      if (behaviour == null) Debug.LogWarning("No static " + type + " for " + subscriber.Description);
      else behaviour.AddSubscriber(subscriber);
    }

    public static void RemoveSubscriber(this StaticType type, ISubscriber subscriber)
    {
      type.Instance<StaticBehaviour>()?.RemoveSubscriber(subscriber);
    }

    public static void Reaction(this StaticType type, Message message, params object[] parameters)
    {
      var behaviour = type.Instance<StaticBehaviour>();
      if (behaviour == null) Debug.LogWarning("No static " + type + " for " + message);
      else behaviour.Reaction(message, parameters ?? new object[0]);
    }

    public static void Event(this StaticType type, Message message, params object[] parameters) => type.Reaction(message, parameters);

    #endregion

    #region Data

    private static IDataManager Data => StaticType.Data.Instance<IDataManager>();

    /// <summary>
    /// Each null-conditional step means a missing Data static, profile or collection gives null,
    /// not an exception.
    /// </summary>
    public static T GetDatas<T>(this ReferenceType type) where T : class => Data?.Profile?.GetDatas<T>(type);

    public static T GetData<T>(this ReferenceType type, string id) where T : Data => type.GetDatas<DataCollection>()?.GetItem<T>(id);

    public static T GetRefs<T>(this ReferenceType type) where T : class => Data?.References?.GetRefs<T>(type);

    #endregion

    #region Helpers

    /// <summary>The index-th parameter of type T (Get&lt;Page&gt;(1) is the second page); default when there is none.</summary>
    public static T Get<T>(this object[] parameters, int index)
    {
      if (parameters == null) return default;
      foreach (var parameter in parameters)
      {
        // The index goes down only on a match, so for {Page.Shop, 5, Page.Base} Get<Page>(1) skips
        // the int and returns Page.Base.
        if (parameter is T value && index-- == 0) return value;
      }
      return default;
    }

    /// <summary>
    /// An absent int reads as 0, the same as a real zero.
    /// </summary>
    public static int Int(this object[] parameters, int index = 0) => parameters.Get<int>(index);

    /// <summary>Reads a value as T whether it was set in code or came back from JSON; default when absent.</summary>
    public static T Extract<T>(this Dictionary<string, object> data, string key)
    {
      if (data == null || !data.TryGetValue(key, out var value) || value == null) return default;
      if (value is T typed) return typed;
      // Values loaded from JSON arrive as Newtonsoft tokens and are converted through them.
      if (value is JToken token) return token.ToObject<T>();
      var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
      // Numbers read back from storage, such as a long 2, become enum members here.
      if (type.IsEnum) return (T)Enum.ToObject(type, value);
      // A long 5 read as int converts here; text that is not a number, such as "abc" read as int,
      // throws.
      return (T)Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string Translate(this string key)
    {
      var localization = StaticType.Localization.Instance<ILocalization>();
      // With no localization static or no entry, the key itself is shown.
      return localization != null && localization.TryLocalize(key, out var text) ? text : key;
    }

    public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

    /// <summary>
    /// The upper bound of the int Range is exclusive, so any index from 0 to Count-1 can come out.
    /// </summary>
    public static T RandomElement<T>(this IList<T> list) => list.Count == 0 ? default : list[UnityEngine.Random.Range(0, list.Count)];

    public static void SetLayer(this GameObject gameObject, int layer)
    {
      gameObject.layer = layer;
      for (int i = 0; i < gameObject.transform.childCount; i++) gameObject.transform.GetChild(i).gameObject.SetLayer(layer);
    }

    /// <summary>Scales the transform to <paramref name="to"/> and, in PingPong mode, back, count times; then calls onComplete.</summary>
    public static void TweenScale(this Transform transform, Action onComplete, Vector3 from, Vector3 to, float time, TweenMode mode, int count = 1)
    {
      // The coroutine runs on a MonoBehaviour of this same transform; an inactive or absent one
      // jumps straight to the end state and calls onComplete at once.
      var runner = transform.GetComponent<MonoBehaviour>();
      if (runner == null || !runner.gameObject.activeInHierarchy)
      {
        transform.localScale = mode == TweenMode.PingPong ? from : to;
        onComplete?.Invoke();
      }
      else runner.StartCoroutine(Tween(transform, onComplete, from, to, time, mode, count));
    }

    public static void TweenScale(this Transform transform, Action onComplete, TweenMode mode, int count = 1)
    {
      // A pulse 10% larger over 0.1 seconds, e.g. scale 1 to 1.1.
      transform.TweenScale(onComplete, transform.localScale, transform.localScale * 1.1f, 0.1f, mode, count);
    }

    private static IEnumerator Tween(Transform transform, Action onComplete, Vector3 from, Vector3 to, float time, TweenMode mode, int count)
    {
      for (int i = 0; i < count; i++)
      {
        for (float t = 0; t < time; t += Time.deltaTime)
        {
          transform.localScale = Vector3.Lerp(from, to, t / time);
          yield return null;
        }
        // The loop stops before t reaches time, so the exact target is set here.
        transform.localScale = to;
        if (mode == TweenMode.PingPong)
        {
          for (float t = 0; t < time; t += Time.deltaTime)
          {
            transform.localScale = Vector3.Lerp(to, from, t / time);
            yield return null;
          }
          transform.localScale = from;
        }
      }
      // A runner disabled mid-tween stops the coroutine, and onComplete is then never called.
      onComplete?.Invoke();
    }

    #endregion
  }

  /// <summary>Once: there and stay; PingPong: there and back.</summary>
  public enum TweenMode { Once, PingPong }
}
