using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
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
      Add<UIManager>(); Add<Localization>(); Add<DevelopmentInfo>();
      return Load(nameof(ProfileBase), collections);
    }

    /// <summary>The data static with the profile class; its container holds the collections.</summary>
    public static DataManager Load(string profile, params ReferenceCollection[] collections) =>
      Add<DataManager>(null, "profileClass", profile, "references", Set(ScriptableObject.CreateInstance<ReferencesContainerBase>(), "collections", collections.ToList()));

    public static void Save() => StaticType.Data.Instance<DataManager>().Save();
    public static DataResources Res => ReferenceType.Resources.GetDatas<DataResources>();
    public static Dictionary<string, object> Json(object value) => JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(value));

    public static ReferenceCollection Refs(ReferenceType type, params IReference[] items) => new ReferenceCollection { Type = type, Items = items.ToList() };

    public static ReferenceValue Value(string id, object value) => new ReferenceValue { Id = id, Value = value, Icon = "Icons/" + id };

    public static ReferencePriceResource Cost(double amount, string resource = "gold") => new ReferencePriceResource { ResourceId = "resources." + resource, Amount = amount };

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
    public static void Say(Message message, params object[] parameters) => StaticType.UI.Reaction(message, parameters);
    public static void Request(params object[] parameters) => Say(Message.RequestPage, parameters);

    /// <summary>The ironSource provider on its SDK stand-in, an interstitial per placement, loaded; the list gets the placement of each ad watched.</summary>
    public static List<string> Ads(params string[] placements)
    {
      var watched = new List<string>();
      Add<AdsIronSource>(null, "iOSId", "key", "placements", placements.Select(id => new AdsBase.Placement { id = id, type = AdType.Interstitial }).ToList())
        .OnAdsComplete = (id, result) => { if (result) watched.Add(id); };
      EngineHost.Frame(); // the SDK loads
      return watched;
    }
  }

  /// <summary>Hears what the UI static passes on.</summary>
  class Recorder : List<(Message message, object[] parameters)>, ISubscriber
  {
    public string Description { get; set; } = "recorder";
    public Recorder() => StaticType.UI.AddSubscriber(this);
    public void Reaction(Message message, params object[] parameters) => Add((message, parameters));
    public List<object[]> Popups => this.Where(h => h.message == Message.NewPopup).Select(h => h.parameters).ToList();
  }
}
