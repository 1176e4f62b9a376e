using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
  /// <summary>
  /// One day of the daily bonus list: its reward's icon and amount, and whether the day is taken,
  /// today's or still to come. Its day is its place in the list.
  /// </summary>
  public class ItemDailyBonusCrowd : UIBase, IUIItem
  {
    [SerializeField] Image icon;
    [SerializeField] TextMeshProUGUI amount;
    [SerializeField] GameObject received;
    [SerializeField] GameObject today;

    public int ID { get; set; }
    public UIItemType ItemType => UIItemType.ItemDailyBonus;
    private ReferenceRewardUniversal reward;
    private int counter;

    /// <summary>
    /// Parameters, in any order: the rewards counter's value and the day's reward; called again
    /// with no parameters, it redraws them.
    /// </summary>
    public void Initialize(params object[] parameters)
    {
      if (parameters.Length > 0) (reward, counter) = (parameters.Get<ReferenceRewardUniversal>(0), parameters.Int(0));
      icon.sprite = ResourcesLoader.Load<Sprite>(reward.Icon);
      amount.text = reward.GetAmountString(Payer);
      ShowState(counter);
    }

    /// <summary>Shows the day's reward as taken.</summary>
    public void Get() => ShowState(transform.GetSiblingIndex() + 1);

    private void ShowState(int counter)
    {
      int day = transform.GetSiblingIndex();
      received.SetActive(day < counter);
      today.SetActive(day == counter);
    }

    public void DestroySelf() => Destroy(gameObject);
  }
}
