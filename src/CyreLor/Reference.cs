using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
  public interface IReference
  {
    string Id { get; }
    int Order { get; }
  }

  /// <summary>A piece of the game's configuration, named by its id and placed in its list by Order; datas are made from references.</summary>
  [Serializable]
  public class Reference : IReference
  {
    [field: SerializeField] public string Id { get; set; }
    [field: SerializeField] public int Order { get; set; }
  }

  [Serializable]
  public class ReferenceIcon : Reference
  {
    [field: SerializeField] public string Name { get; set; }
    [field: SerializeField] public string Icon { get; set; }
  }

  /// <summary>The starting value of a resource, long, bool or string.</summary>
  [Serializable]
  public class ReferenceValue : ReferenceIcon
  {
    [field: SerializeField] public object Value { get; set; }
  }

  /// <summary>The references of one ReferenceType.</summary>
  [Serializable]
  public class ReferenceCollection : Reference
  {
    [field: SerializeField] public ReferenceType Type { get; set; }
    [field: SerializeField] public List<IReference> Items { get; set; } = new List<IReference>();

    public T Get<T>(string id) where T : class, IReference => Items.Find(item => item.Id == id) as T;
  }

  /// <summary>Holds the references of a game, by type; each game's container adds its own.</summary>
  public class ReferencesContainerBase : ScriptableObject
  {
    [SerializeField] private List<ReferenceCollection> collections = new List<ReferenceCollection>();

    public virtual T GetRefs<T>(ReferenceType type) where T : class => collections.Find(collection => collection.Type == type) as T;
  }
}
