using System;
using System.Collections.Generic;

namespace CyreLor
{
  /// <summary>
  /// The datas made from the references of one ReferenceType. Load makes them from the references
  /// and then, when the save holds the key, reads the saved values into them.
  /// </summary>
  public class DataCollection
  {
    private readonly List<Data> items = new List<Data>();

    public List<Data> Items => items;
    public event Action OnChangedCollection;

    protected virtual ReferenceType ReferenceType => ReferenceType.None;
    public ReferenceType Type => ReferenceType;
    public ReferenceCollection Reference => ReferenceType.GetRefs<ReferenceCollection>();

    public T GetItem<T>(string id) where T : Data => items.Find(item => item.Id == id) as T;

    public void Load(string key, Dictionary<string, object> saved)
    {
      Init();
      if (saved != null && saved.ContainsKey(key)) Extract(saved.Extract<Dictionary<string, object>>(key));
    }

    protected virtual void Init()
    {
      items.Clear();
      if (Reference == null) return;
      foreach (var reference in Reference.Items) Add(CreateItem(reference));
    }

    /// <summary>Reads each saved data into the data of the same id, or adds it when there is none.</summary>
    protected virtual void Extract(Dictionary<string, object> fullData)
    {
      foreach (var key in fullData.Keys)
      {
        var saved = fullData.Extract<Dictionary<string, object>>(key);
        var item = items.Find(data => data.Id == key);
        if (item != null)
        {
          item.Deserealize(saved);
          continue;
        }
        item = CreateItem(saved);
        item.Reference = Reference?.Items.Find(reference => reference.Id == item.ReferenceId);
        Add(item);
      }
    }

    protected virtual Data CreateItem(IReference reference) => new Data(reference.Id, reference);

    protected virtual Data CreateItem(Dictionary<string, object> saved) => new Data(saved);

    protected void Add(Data item)
    {
      items.Add(item);
      item.OnChangedItem += Send;
    }

    /// <summary>Tells the listeners that the collection or one of its datas changed.</summary>
    public void Send() => OnChangedCollection?.Invoke();

    public virtual Dictionary<string, object> Serialize()
    {
      var data = new Dictionary<string, object>();
      foreach (var item in items) data[item.Id] = item.Serialize();
      return data;
    }
  }

  /// <summary>A collection whose datas are all of type T, made through T's two constructors.</summary>
  public class DataCollection<T> : DataCollection where T : Data
  {
    protected override Data CreateItem(IReference reference) => (T)Activator.CreateInstance(typeof(T), reference.Id, reference);

    protected override Data CreateItem(Dictionary<string, object> saved) => (T)Activator.CreateInstance(typeof(T), saved);
  }

  public class DataResources : DataCollection<DataResource>, IPayer
  {
    protected override ReferenceType ReferenceType => ReferenceType.Resources;

    public double GetAmount(string resourceId) => GetItem<DataResource>(resourceId)?.Value ?? 0;

    public void Change(string resourceId, double amount)
    {
      var resource = GetItem<DataResource>(resourceId);
      if (resource == null) UnityEngine.Debug.LogError("No resource " + resourceId);
      else resource.Increment(amount);
    }
  }

  public class DataLongs : DataCollection<DataLong>
  {
    protected override ReferenceType ReferenceType => ReferenceType.Longs;
  }

  public class DataBools : DataCollection<DataBool>
  {
    protected override ReferenceType ReferenceType => ReferenceType.Bools;
  }

  public class DataStrings : DataCollection<DataString>
  {
    protected override ReferenceType ReferenceType => ReferenceType.Strings;
  }
}
