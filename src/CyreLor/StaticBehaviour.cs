using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
  /// <summary>
  /// A scene-wide service: registers itself under its StaticType when it wakes, leaves on destroy,
  /// and passes the messages it gets on to its subscribers.
  /// </summary>
  public abstract class StaticBehaviour : MonoBehaviourBase, ISubscriber
  {
    private readonly List<ISubscriber> subscribers = new List<ISubscriber>();

    public abstract StaticType StaticType { get; }

    public virtual string Description { get => "[" + StaticType + "] " + name; set => name = value; }

    protected virtual void Awake()
    {
      ExtensionsBase.Register(this);
    }

    protected virtual void OnDestroy()
    {
      ExtensionsBase.Unregister(this);
    }

    public void AddSubscriber(ISubscriber subscriber)
    {
      if (!subscribers.Contains(subscriber)) subscribers.Add(subscriber);
    }

    public void RemoveSubscriber(ISubscriber subscriber)
    {
      subscribers.Remove(subscriber);
    }

    public virtual void Reaction(Message message, params object[] parameters)
    {
      // A copy, so subscribers may come and go while the message is passed on.
      foreach (var subscriber in subscribers.ToArray())
      {
        if (subscriber != (object)this) subscriber.Reaction(message, parameters);
      }
    }
  }
}
