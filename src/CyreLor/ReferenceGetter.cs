using System;
using UnityEngine;

namespace CyreLor
{
  /// <summary>Points at one data (and its reference) by type and id, as set in the editor.</summary>
  [Serializable]
  public class ReferenceGetter
  {
    [SerializeField] private ReferenceType type;
    [SerializeField] private string id;

    public ReferenceGetter() { }

    public ReferenceGetter(ReferenceType type, string id)
    {
      this.type = type;
      this.id = id;
    }

    public Data Data => type.GetData<Data>(id);
    public IReference Reference => type.GetRefs<ReferenceCollection>()?.Items.Find(reference => reference.Id == id);

    public T GetData<T>() where T : Data => type.GetData<T>(id);
  }
}
