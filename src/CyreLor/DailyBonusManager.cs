using System;
using UnityEngine;

namespace CyreLor
{
  /// <summary>
  /// The daily-bonus static: when the game starts and when it comes back from pause it sends
  /// UpdateDaily through the UI static, then records today's day of year, so that the daily page
  /// is asked for once a day.
  /// </summary>
  public class DailyBonusManager : StaticBehaviour
  {
    public override StaticType StaticType => StaticType.DailyBonus;

    [SerializeField] private string dailyDatesBeforeId = "longs.daily.days";

    private void Start()
    {
      UpdateDaily();
    }

    private void OnApplicationPause(bool paused)
    {
      if (!paused) UpdateDaily();
    }

    private void UpdateDaily()
    {
      UI.Reaction(Message.UpdateDaily);
      ReferenceType.Longs.GetData<DataLong>(dailyDatesBeforeId)?.Set(DateTime.Now.DayOfYear);
    }
  }
}
