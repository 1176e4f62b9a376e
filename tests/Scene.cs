using System.Collections.Generic;
using System.Linq;
using CyreLor.UI;
using UnityEngine;

namespace CyreLor.Tests
{
  /// <summary>Builds in code what a scene holds: the statics, UI objects with their fields, item prefabs.</summary>
  static class Scene
  {
    public static DataManager Start(params ReferenceCollection[] collections) => Start(false, collections);

    /// <summary>A new world (keeping the save when asked) with the UI, localization, development-info and data statics; the data static's container holds the collections.</summary>
    public static DataManager Start(bool keepSave, params ReferenceCollection[] collections)
    {
      EngineHost.Reset(keepPlayerPrefs: keepSave);
      var references = ScriptableObject.CreateInstance<ReferencesContainerBase>();
      EngineHost.SetField(references, "collections", collections.ToList());
      Add<UIManager>(); Add<Localization>(); Add<DevelopmentInfo>();
      return Add<DataManager>(null, "references", references);
    }

    public static ReferenceCollection Refs(ReferenceType type, params IReference[] items) => new ReferenceCollection { Type = type, Items = items.ToList() };

    public static ReferenceValue Value(string id, object value) => new ReferenceValue { Id = id, Value = value, Icon = "Icons/" + id };

    /// <summary>A new UI object (under parent when given) with a T whose fields (name, value pairs) are set before it wakes.</summary>
    public static T Add<T>(Component parent = null, params object[] fields) where T : Component
    {
      var go = new GameObject(typeof(T).Name, typeof(RectTransform));
      go.SetActive(false);
      if (parent != null) go.transform.SetParent(parent.transform, false);
      var component = Set(go.AddComponent<T>(), fields);
      go.SetActive(true);
      return component;
    }

    public static T Set<T>(T target, params object[] fields)
    {
      for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
      return target;
    }

    /// <summary>The item type's prefab root, registered where the item factory looks.</summary>
    public static RectTransform Prefab(UIItemType type)
    {
      var root = EngineHost.NewPrefab(type.ToString());
      EngineHost.Register(ExtensionMethods.ItemsPath + type, root);
      return (RectTransform)root.AddComponent<RectTransform>();
    }

    public static Page CurrentPage => StaticType.UI.Instance<IUI>().CurrentPage;
    public static void Request(params object[] parameters) => StaticType.UI.Reaction(Message.RequestPage, parameters);
  }

  /// <summary>Hears what the UI static passes on.</summary>
  class Recorder : ISubscriber
  {
    public readonly List<(Message message, object[] parameters)> Heard = new List<(Message, object[])>();
    public string Description { get; set; } = "recorder";
    public Recorder() => StaticType.UI.AddSubscriber(this);
    public void Reaction(Message message, params object[] parameters) => Heard.Add((message, parameters));
  }

  /// <summary>A list item that keeps what it was initialized with.</summary>
  class TestItem : MonoBehaviour, IUIItem
  {
    public readonly List<object[]> Inits = new List<object[]>();
    public int ID { get; set; }
    public UIItemType ItemType => UIItemType.ItemTip;
    public void Initialize(params object[] parameters) => Inits.Add(parameters);
    public void DestroySelf() => Destroy(gameObject);
  }
}
