// Stand-in for the Unity engine's Behaviour, MonoBehaviour, coroutines and WaitForSeconds (not
// the real engine); EngineHost runs the lifecycle. See README.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Behaviour : Component
  {
    [SerializeField] bool m_Enabled = true;
    /// <summary>On a MonoBehaviour of an active object, calls OnEnable or OnDisable.</summary>
    public bool enabled
    {
      get => m_Enabled;
      set
      {
        if (m_Enabled == value) return;
        m_Enabled = value;
        if (this is MonoBehaviour mb && go is not null && go.Alive)
          if (value) EngineHost.Enable(mb); else EngineHost.Disable(mb, false);
      }
    }
  }

  /// <summary>
  /// Script base. EngineHost calls Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy
  /// and OnApplicationPause by name (any visibility, base classes too).
  /// </summary>
  public class MonoBehaviour : Behaviour
  {
    internal bool awoken, live, started;

    /// <summary>Runs to the first yield now, then on in the frames; stops when the object goes inactive.</summary>
    public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    public void StopCoroutine(Coroutine routine) { if (routine is not null) routine.done = true; }
    public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
    /// <summary>Calls the named method after time seconds (scaled), then every repeatRate seconds.</summary>
    public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
  }

  /// <summary>A running coroutine: a stack of enumerators, as a yielded IEnumerator runs nested.</summary>
  public sealed class Coroutine
  {
    internal readonly MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal bool done;
    internal int waitFrame;
    internal double until;
    internal Coroutine waitFor;
    internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
  }

  /// <summary>Resumes once this much scaled time has passed, next frame at the earliest.</summary>
  public sealed class WaitForSeconds
  {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }
}
