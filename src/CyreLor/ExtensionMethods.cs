using CyreLor.UI;
using UnityEngine;

namespace CyreLor
{
  /// <summary>The UI item factory: a UIItemType's prefab is registered under ItemsPath + its name.</summary>
  public static class ExtensionMethods
  {
    public const string ItemsPath = "UI/Items/";

    /// <summary>Instantiates the type's prefab under the parent and initializes it with the parameters.</summary>
    public static IUIItem Create(this UIItemType type, Transform parent, params object[] parameters)
    {
      var prefab = Resources.Load<GameObject>(ItemsPath + type);
      if (prefab == null)
      {
        Debug.LogError("No prefab for " + type + " at " + ItemsPath + type);
        return null;
      }
      var item = Object.Instantiate(prefab, parent).GetComponent<IUIItem>();
      item?.Initialize(parameters);
      return item;
    }

    public static T Create<T>(this UIItemType type, Transform parent, params object[] parameters) where T : class
    {
      return type.Create(parent, parameters) as T;
    }
  }
}
