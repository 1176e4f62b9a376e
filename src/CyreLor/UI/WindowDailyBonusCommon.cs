/*
 * A daily bonus window. On its first show it loads the reward counter, shows progress as
 * "claimed/total" text and a slider, and creates one item per reward. Clicking Get plays a tween,
 * marks the item at the counter's position as taken, pays the counter's reward, disables the
 * button and closes the window after 0.2 seconds.
 */
using System.Collections.Generic;
using CyreLor.ATTRIBUTES;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
  public class WindowDailyBonusCommon : Window
  {
    [SerializeField] RectTransform root;
    [SerializeField] Slider slider;
    [SerializeField] TextMeshProUGUI text;
    [SerializeField, ReferenceSelector(ReferenceType.RewardsCounter)] string dataRewardCounterId = "rewards.counter.daily";
    [SerializeField] Button buttonGet;

    DataRewardCounter rewardCounter;
    List<ItemDailyBonusCrowd> items;

    protected override void Awake()
    {
      base.Awake();
      if (buttonGet != null) buttonGet.onClick.AddListener(OnGetClick);
    }

    protected override void AfterShow(params object[] parameters)
    {
      base.AfterShow(parameters);
      // Setup runs only on the first show; later shows keep the texts and items built then.
      if (rewardCounter == null)
      {
        rewardCounter = GetData<DataRewardCounter>(ReferenceType.RewardsCounter, dataRewardCounterId);
        // With 2 of 7 rewards claimed, the text reads "2/7" and the slider gets 2 / 7 ≈ 0.29; the
        // float cast keeps this from rounding to 0.
        if (text != null) text.text = rewardCounter.Counter + "/" + rewardCounter.Reference.Rewards.Items.Count;
        if (slider != null) slider.value = (float)rewardCounter.Counter / rewardCounter.Reference.Rewards.Items.Count;
        if (items == null)
        {
          items = new List<ItemDailyBonusCrowd>();
        }
        foreach (IReference item in rewardCounter.Reference.Rewards.Items)
        {
          items.Add(ExtensionMethods.Create<ItemDailyBonusCrowd>(UIItemType.ItemDailyBonus, root, rewardCounter.Counter, item));
        }
        // Once every reward has been claimed there is nothing to get.
        if (buttonGet != null) buttonGet.interactable = rewardCounter.Counter < items.Count;

      }
    }

    private void OnGetClick()
    {
      buttonGet.transform.TweenScale(AfterTween, TweenMode.PingPong, 1);
    }

    private void AfterTween()
    {
      // The item is chosen by the counter value at the moment the tween ends.
      items[rewardCounter.Counter].Get();
      rewardCounter.Get().Pay(Payer);
      buttonGet.interactable = false;
      Close(0.2f);
    }


  }
}
