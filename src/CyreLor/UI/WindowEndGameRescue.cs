/*
 * An end-of-game window that shows current and best points and, when its first show parameter is
 * true, a revive button with a countdown. The two points records are fetched lazily by properties,
 * which also subscribe the redraw methods to their changes, and OnDestroy unsubscribes only the
 * records that were fetched. Each show stops any running countdown and starts a new one. The
 * countdown runs even when the button is hidden, and it hides the button when it reaches the end.
 */
using CyreLor.ATTRIBUTES;
using System.Collections;
using TMPro;
using UnityEngine;

namespace CyreLor.UI
{
  public class WindowEndGameRescue : Window
  {
    [SerializeField] float timeForRevive = 9;
    [SerializeField] private TextMeshProUGUI curPoints;
    [SerializeField] private TextMeshProUGUI bestPoints;
    [SerializeField] private TextMeshProUGUI reviveTimeText;
    [SerializeField] private RectTransform reviveButtonPlacer;
    [SerializeField, ReferenceSelector(ReferenceType.Resources)] private string pintsResourceId = "resources.points";
    [SerializeField, ReferenceSelector(ReferenceType.Longs)] private string bestPpintsLongsId = "longs.bestPoints";
    Coroutine reviveTimecounter;
    DataResource pointsData;
    DataLong bestPointsData;
    /// <summary>
    /// The first read fetches the record and subscribes UpdateCurrent, so each later value change
    /// redraws the current points.
    /// </summary>
    public DataResource PointsData
    {
      get
      {
        if (pointsData == null)
        {
          pointsData = GetData<DataResource>(ReferenceType.Resources, pintsResourceId);
          if (pointsData != null) pointsData.OnChangedItem += UpdateCurrent;
        }
        return pointsData;
      }
    }

    /// <summary>
    /// The first read fetches the record and subscribes UpdateBest.
    /// </summary>
    public DataLong BestPointsData
    {
      get
      {
        if (bestPointsData == null)
        {
          bestPointsData = GetData<DataLong>(ReferenceType.Longs, bestPpintsLongsId);
          if (bestPointsData != null) bestPointsData.OnChangedItem += UpdateBest;
        }
        return bestPointsData;
      }
    }

    protected override void AfterShow(params object[] parameters)
    {
      base.AfterShow(parameters);
      UpdateCurrent();
      UpdateBest();
      var revive = parameters.Get<bool>(0);
      reviveButtonPlacer.gameObject.SetActive(revive);
      if (reviveTimecounter != null) StopCoroutine(reviveTimecounter);
      if (revive)
      {
        reviveButtonPlacer.gameObject.SetActive(true);
      }
      else
      {
        reviveButtonPlacer.gameObject.SetActive(false);
      }
      reviveTimecounter = StartCoroutine(TimeCounter());
    }

    /// <summary>
    /// With timeForRevive 9 the text shows 9, 8, down to 0, one per second, and the button is
    /// hidden after about 10 seconds.
    /// </summary>
    private IEnumerator TimeCounter()
    {
      var timer = timeForRevive;
      while (timer >= 0)
      {
        reviveTimeText.text = timer.ToString();
        yield return new WaitForSeconds(1);
        timer--;
      }

      reviveButtonPlacer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each redraw pulses the text from scale 1 to 1.3 and back over one 0.05 cycle.
    /// </summary>
    private void UpdateBest()
    {
      if (bestPoints != null && BestPointsData != null)
      {
        bestPoints.text = BestPointsData.Value.ToString();
        bestPoints.transform.TweenScale(null, Vector3.one, Vector3.one * 1.3f, 0.05f, TweenMode.PingPong, 1);
      }
    }

    private void UpdateCurrent()
    {
      if (curPoints != null && PointsData != null)
      {
        curPoints.text = PointsData.Value.ToString();
      }
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      if (bestPointsData != null) bestPointsData.OnChangedItem -= UpdateBest;
      if (pointsData != null) pointsData.OnChangedItem -= UpdateCurrent;
    }
  }
}
