using UnityEngine;

namespace CyreLor.UI
{
  /// <summary>An item of a UI list, made from a UIItemType's prefab.</summary>
  public interface IUIItem
  {
    int ID { get; set; }
    UIItemType ItemType { get; }
    void Initialize(params object[] parameters);
    void DestroySelf();
  }

  public interface IUIItemRect : IUIItem
  {
    RectTransform Rect { get; }
  }
}
