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
    private DataSilo silo;

    /// <summary>Takes the level and the marker's number; called again with no parameters, it redraws them.</summary>
    public void Initialize(params object[] parameters)
    {
      if (parameters.Length > 0) (silo, ID) = (parameters.Get<DataSilo>(0), parameters.Int(0));
      var silos = ReferenceType.Silos.GetDatas<DataSilos>();
      number.SetText((ID + 1).ToString());
      reached.SetActive(silos.Items.IndexOf(silo) <= silos.CurrentLevel);
    }

    public void DestroySelf() => Destroy(gameObject);
  }
}
