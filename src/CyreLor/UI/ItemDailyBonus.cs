using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
  /// <summary>A day of the daily calendar: its reward, marked once claimed; its day is its place in the list.</summary>
  public class ItemDailyBonus : UIBase, IUIItem
  {
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI amount;
    [SerializeField] private GameObject claimed;

    public int ID { get; set; }
    public UIItemType ItemType => UIItemType.ItemDailyBonus;

    /// <summary>Takes the day's reward and the number of days claimed.</summary>
    public void Initialize(params object[] parameters)
    {
      var reward = parameters.Get<ReferenceRewardUniversal>(0);
      ID = transform.GetSiblingIndex();
      icon.overrideSprite = ResourcesLoader.Load<Sprite>(reward.Icon);
      amount.SetText(reward.GetAmountString(Payer));
      claimed.SetActive(ID < parameters.Int(0));
    }

    public void DestroySelf() => Destroy(gameObject);
  }
}
