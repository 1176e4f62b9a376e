/*
 * Each show destroys the rows drawn before and redraws one ItemRewardPlace row per entry of the
 * RewardPlaces reference collection, so the list always mirrors the current references.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
  public class WindowLeaderboardRescue : Window
  {

    [SerializeField] RectTransform placer;
    List<IUIItem> items;

    protected override void Awake()
    {
      base.Awake();
    }


    protected override void AfterShow(params object[] parameters)
    {
      base.AfterShow(parameters);
      UpdateInfo();
    }

    private void UpdateInfo()
    {
      items?.ForEach(item => item.DestroySelf());
      items = DrawItems<IUIItem>(placer, GetRefs<ReferenceCollection>(ReferenceType.RewardPlaces), UIItemType.ItemRewardPlace);
    }
  }
}
