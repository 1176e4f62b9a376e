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
    public bool isActiveAndEnabled => m_Enabled && go is not null && go.activeInHierarchy;
  }

  /// <summary>
  /// Script base. EngineHost calls Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy
  /// and OnApplicationPause/Quit by name (any visibility, base classes too).
  /// </summary>
  public class MonoBehaviour : Behaviour
  {
    internal bool awoken, live, started;

    /// <summary>Runs to the first yield now, then on in the frames; stops when the object goes inactive.</summary>
    public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    public void StopCoroutine(Coroutine routine) { if (routine is not null) routine.done = true; }
    public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
    /// <summary>Calls the named method after time seconds (scaled).</summary>
    public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke() => EngineHost.CancelInvoke(this, null);
    public void CancelInvoke(string methodName) => EngineHost.CancelInvoke(this, methodName);
  }

  public class YieldInstruction { }

  /// <summary>A running coroutine: a stack of enumerators, as a yielded IEnumerator runs nested.</summary>
  public sealed class Coroutine : YieldInstruction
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
  public sealed class WaitForSeconds : YieldInstruction
  {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }
}
