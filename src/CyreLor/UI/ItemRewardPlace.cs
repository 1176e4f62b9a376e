/*
 * A leaderboard row that shows a place range in the reward's colour and the reward's amount text
 * for the current Payer.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
  public class ItemRewardPlace : UIBase, IUIItem
  {
    public int ID { get; set; }
    public UIItemType ItemType => UIItemType.ItemRewardPlace;
    [SerializeField] TextMeshProUGUI place;
    [SerializeField] TextMeshProUGUI reward;
    ReferenceRewardPlace referenceReward;

    public void DestroySelf()
    {
      Destroy(gameObject);
    }

    public void Initialize(params object[] parameters)
    {
      // Called again with no parameters, it redraws the reward it was given.
      referenceReward = parameters.Get<ReferenceRewardPlace>(0) ?? referenceReward;
      // Place 4 with MaxPlace 10 shows "4-10"; with MaxPlace 0 or 4 it shows "4".
      place.text = referenceReward.MaxPlace == 0 || referenceReward.MaxPlace == referenceReward.Place ? referenceReward.Place.ToString() : referenceReward.Place + "-" + referenceReward.MaxPlace;
      place.color = referenceReward.Color;
      reward.text = referenceReward.GetAmountString(Payer);
    }

    /// <summary>
    /// Moving a row does nothing.
    /// </summary>
    public void Move(int index) { }
  }
}
