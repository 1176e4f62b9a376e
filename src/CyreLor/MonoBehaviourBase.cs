using System;
using System.Collections;
using UnityEngine;
using CyreLor.UI;

namespace CyreLor
{
  /// <summary>Behaviour with the framework's shortcuts to the statics and the player's data.</summary>
  public class MonoBehaviourBase : MonoBehaviour
  {
    protected StaticType UI => StaticType.UI;
    /// <summary>The player's resources, which prices take from and rewards add to.</summary>
    protected IPayer Payer => ReferenceType.Resources.GetDatas<DataResources>();
    protected SoundPlayer Sounds => SoundPlayer.Shared;

    protected static T Instance<T>(StaticType type) where T : class => type.Instance<T>();
    protected static T GetDatas<T>(ReferenceType type) where T : class => type.GetDatas<T>();
    protected static T GetData<T>(ReferenceType type, string id) where T : Data => type.GetData<T>(id);
    protected static T GetRefs<T>(ReferenceType type) where T : class => type.GetRefs<T>();
    protected static void Event(Message message, params object[] parameters) => StaticType.UI.Reaction(message, parameters);

    /// <summary>Runs the action after the delay, unless this behaviour is gone by then.</summary>
    protected Coroutine DelayedAction(float delay, Action action) => StartCoroutine(Delayed(delay, action));

    private static IEnumerator Delayed(float delay, Action action)
    {
      yield return new WaitForSeconds(delay);
      action();
    }
  }
}
