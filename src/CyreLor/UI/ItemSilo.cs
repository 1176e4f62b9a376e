using TMPro;
using UnityEngine;

namespace CyreLor.UI
{
  /// <summary>A marker of a storage level-up: its number, marked once the storage reaches its level.</summary>
  public class ItemSilo : UIBase, IUIItem, IUIItemRect
  {
    [SerializeField] private TextMeshProUGUI number;
    [SerializeField] private GameObject reached;

    public int ID { get; set; }
    public UIItemType ItemType => UIItemType.ItemSilo;
    public RectTransform Rect => rectTransform;

    /// <summary>Takes the level and the marker's number.</summary>
    public void Initialize(params object[] parameters)
    {
      var silo = parameters.Get<DataSilo>(0);
      var silos = ReferenceType.Silos.GetDatas<DataSilos>();
      ID = parameters.Int(0);
      number.SetText((ID + 1).ToString());
      reached.SetActive(silos.Items.IndexOf(silo) <= silos.CurrentLevel);
    }

    public void DestroySelf() => Destroy(gameObject);
  }
}
