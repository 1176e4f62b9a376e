using System;
using UnityEngine;

namespace CyreLor
{
  /// <summary>An ad provider static: shows the ad of a placement and reports whether it was watched.</summary>
  public interface IADS
  {
    Action<string, bool> OnAdsComplete { get; set; }
    void Init();
    bool AdAvailable(string placementId);
    void ShowAds(string placementId, Action<bool> action = null);
  }

  /// <summary>A price paid by watching an ad of a placement through the configured provider.</summary>
  [Serializable]
  public class ReferencePriceAds : Reference
  {
    [field: SerializeField] public StaticType Provider { get; set; } = StaticType.AdsIronSource;
    [field: SerializeField] public string PlacementId { get; set; }

    /// <summary>
    /// Shows count ads in a row; the callback hears whether all were watched (false at the first
    /// that was not, or when there is no provider).
    /// </summary>
    public void Pay(IPayer payer, Action<bool> callback, int count = 1)
    {
      var ads = Provider.Instance<IADS>();
      if (ads == null) callback?.Invoke(false);
      else ads.ShowAds(PlacementId, result =>
      {
        if (result && count > 1) Pay(payer, callback, count - 1);
        else callback?.Invoke(result);
      });
    }
  }
}
