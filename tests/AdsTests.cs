/*
 * Checks the ad providers, analytics and store purchase against the engine host. Each test resets
 * the host and sets the platform where the choice of key depends on it. It then adds the component
 * through Scene.Add, with fields given as name/value pairs, and runs EngineHost.Frame where a
 * load, completion or reload must happen. Finally it asserts on the result callbacks, the
 * OnAdsComplete reports, the SDK objects and the logs.
 */
using System.Collections.Generic;
using System.Linq;
using Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static CyreLor.Tests.Scene;

namespace CyreLor.Tests
{
  public class AdsTests
  {
    /// <summary>
    /// Set returns the placement it filled, so the helper can be used inline inside the
    /// placementsList array.
    /// </summary>
    static AdsFacebookPlacement FacebookPlacement(string id, AdType type, string facebookId) =>
      Set(new AdsFacebookPlacement(id), "type", type, "facebookPlacementId", facebookId);

    /// <summary>
    /// Two rewarded placements let a test tell one rewarded caller from another, and the
    /// interstitial checks reloading; the Android and iOS keys differ so the chosen key shows which
    /// platform was seen.
    /// </summary>
    static AdsIronSource IronSourceAds() => Add<AdsIronSource>(null, "androidId", "a-key", "iOSId", "i-key", "placements", new[]
    {
      new AdsBase.Placement { id = "rv1", type = AdType.Rewarded },
      new AdsBase.Placement { id = "rv2", type = AdType.Rewarded },
      new AdsBase.Placement { id = "int", type = AdType.Interstitial },
    });

    [Fact]
    public void AdsManagerInitsWithPlatformIdAndReportsToTheLatestCaller()
    {
      EngineHost.Reset();
      // IPhonePlayer makes AdsManager take iOSId, which the test reads back from
      // Advertisement.gameId.
      EngineHost.Platform = RuntimePlatform.IPhonePlayer;
      var ads = Add<AdsManager>(null, "iOSId", "ios-game", "androidId", "android-game");
      Assert.Equal("ios-game", Advertisement.gameId);
      Assert.True(ads.AdAvailable("rewardedVideo"));
      var heard = new List<string>();
      ads.OnAdsComplete = (id, result) => heard.Add(id + result);
      var first = new List<bool>();
      var second = new List<bool>();
      // Both shows start before any frame, so the first is still pending when the second replaces
      // its callback.
      ads.ShowAds("video", first.Add);
      ads.ShowAds("video", second.Add); // before the first completes
      EngineHost.Frame();
      Assert.Empty(first);
      // After the frame only the second callback has results, two of them, while OnAdsComplete
      // hears both completions with their id.
      Assert.Equal(new[] { true, true }, second);
      Assert.Equal(new[] { "videoTrue", "videoTrue" }, heard);
    }

    [Fact]
    public void AdsFacebookLoadsPlacementsAndShowsThemByType()
    {
      EngineHost.Reset();
      // One rewarded and one interstitial placement, each loaded when the component starts, so
      // both are available before any frame.
      var ads = Add<AdsFacebook>(null, "placementsList", new[] { FacebookPlacement("reward", AdType.Rewarded, "fb_r"), FacebookPlacement("inter", AdType.Interstitial, "fb_i") });
      Assert.True(ads.AdAvailable("reward"));
      Assert.True(ads.AdAvailable("inter"));
      var heard = new List<string>();
      ads.OnAdsComplete = (id, result) => heard.Add(id + result);
      var results = new List<bool>();
      ads.ShowAds("reward", results.Add);
      ads.ShowAds("inter", results.Add);
      ads.ShowAds("inter", results.Add); // loaded again after closing
      ads.ShowAds("unknown", results.Add);
      // No frame runs between the shows: each result, including false for an id with no placement,
      // arrives during ShowAds itself.
      Assert.Equal(new[] { true, true, true, false }, results);
      Assert.Equal(new[] { "rewardTrue", "interTrue", "interTrue", "unknownFalse" }, heard);
      Assert.False(ads.AdAvailable("unknown"));
    }

    [Fact]
    public void AdsIronSourceReportsRewardsOfItsPlacementAndAnswersAfterAFailure()
    {
      EngineHost.Reset();
      EngineHost.Platform = RuntimePlatform.Android;
      var ads = IronSourceAds();
      // On Android the androidId value becomes the app key given to IronSource.Agent.
      Assert.Equal("a-key", IronSource.Agent.AppKey);
      EngineHost.Frame(); // the SDK loads
      var rv1 = new List<bool>();
      var rv2 = new List<bool>();
      // rv1's reward arrives only after a frame; rv2's arrives at once and rv1 still holds one
      // result, so a reward goes only to the caller of the placement it names.
      ads.ShowAds("rv1", rv1.Add);
      EngineHost.Frame();
      ads.ShowAds("rv2", rv2.Add); // rv1 ignores rv2's reward
      Assert.Equal(new[] { true }, rv1);
      Assert.Equal(new[] { true }, rv2);
      var failed = new List<bool>();
      ads.ShowAds("rv1", failed.Add); // the next video is not loaded yet
      Assert.Equal(new[] { false }, failed);
      Assert.Equal(new[] { true }, rv2); // a finished caller hears no later failure

      var inter = new List<bool>();
      ads.ShowAds("int", inter.Add);
      Assert.Equal(new[] { true }, inter);
      Assert.False(ads.AdAvailable("int"));
      EngineHost.Frame();
      Assert.True(ads.AdAvailable("int")); // loaded again after closing
      var first = new List<bool>();
      var second = new List<bool>();
      // This show succeeds and unloads the interstitial, so the next show fails until the frame
      // reloads it; the three lists record that order.
      ads.ShowAds("int", inter.Add);
      ads.ShowAds("int", first.Add); // not loaded yet: fails
      EngineHost.Frame();
      ads.ShowAds("int", second.Add); // ready again after the failure
      Assert.Equal(new[] { true, true }, inter);
      Assert.Equal(new[] { false }, first);
      Assert.Equal(new[] { true }, second);

      Object.Destroy(ads.gameObject);
      // Counting the logs first lets Skip look only at lines written after the old provider's
      // object was destroyed.
      var logs = EngineHost.Logs.Count;
      IronSourceAds().ShowAds("int", first.Add); // not loaded yet: only the new provider's logic hears the failure
      Assert.Single(EngineHost.Logs.Skip(logs), log => log.Contains("InterstitialAdShowFailedEvent"));
    }

    [Fact]
    public void AmplitudeSendsEventsToTheSdkWithItsKey()
    {
      EngineHost.Reset();
      // The id field is the key AmplitudeAPI hands to the SDK instance; each SendEvent is recorded
      // as a name and dictionary pair.
      var amplitude = Add<AmplitudeAPI>(null, "id", "amp-key");
      var data = new Dictionary<string, object> { ["level"] = 3 };
      amplitude.SendEvent("level_start", data);
      Assert.Equal("amp-key", Amplitude.getInstance().ApiKey);
      Assert.Equal(("level_start", data), Assert.Single(Amplitude.getInstance().Events));
    }

    [Fact]
    public void StorePurchaseCountsOnlyWhenTheTestPays()
    {
      EngineHost.Reset();
      Add<AmplitudeAPI>(null, "id", "amp-key");
      Add<InAppManager>();
      var purchase = new DataPurchase("p.removeads", new ReferencePurchase { Id = "p.removeads", BaseCost = 4.99, ISO = "EUR" });
      var heard = 0;
      purchase.OnChangedItem += () => heard++;
      // Before StoreBilling.Pay marks the product paid, Buy counts nothing and sends no
      // transaction event.
      purchase.Buy();
      Assert.Equal(0, purchase.Count);
      Assert.Empty(Amplitude.getInstance().Events);

      // One payment covers one Buy: Count goes to 1, OnChangedItem fires once, and one transaction
      // event is sent.
      StoreBilling.Pay("p.removeads");
      purchase.Buy();
      purchase.Buy(); // paid once only
      Assert.Equal(1, purchase.Count);
      Assert.Equal(1, heard);
      var (name, data) = Assert.Single(Amplitude.getInstance().Events);
      Assert.Equal("transaction", name);
      Assert.Equal("p.removeads", data["inapp_id"]);
      Assert.Equal("EUR", data["currency"]);
      // Assert.Equal compares boxed values, so the price must be the float 4.99f taken from the
      // double BaseCost, not the double itself.
      Assert.Equal(4.99f, data["price"]);
      Assert.Equal(purchase.TransactionID, data["transaction_id"]);
      Assert.NotNull(purchase.TransactionID);
    }

    [Fact]
    public void PriceAdsPaysThroughItsProvider()
    {
      EngineHost.Reset();
      EngineHost.Platform = RuntimePlatform.Android;
      IronSourceAds();
      EngineHost.Frame();
      var results = new List<bool>();
      // With no Provider set, the payment goes through the provider added above, whose rv1 loaded
      // during the frame, so it yields true.
      new ReferencePriceAds { PlacementId = "rv1" }.Pay(null, results.Add);
      new ReferencePriceAds { Provider = StaticType.AdsFacebook, PlacementId = "rv1" }.Pay(null, results.Add); // no such static
      Assert.Equal(new[] { true, false }, results);
    }

    [Fact]
    public void AdsNotReadyReportFalse()
    {
      EngineHost.Reset();
      var results = new List<bool>();
      var unity = Add<AdsManager>(null, "iOSId", "ios-game"); // not iOS: the Android id, which is empty
      unity.ShowAds("video", results.Add);
      EngineHost.Frame();
      var placement = FacebookPlacement("reward", AdType.Rewarded, "fb_r");
      // available set to false keeps the placement unloaded, so its show fails.
      Set(placement, "available", false);
      Add<AdsFacebook>(null, "placementsList", new[] { placement }).ShowAds("reward", results.Add);
      var ironSource = IronSourceAds(); // not Android: the iOS key
      Assert.Equal("i-key", IronSource.Agent.AppKey);
      ironSource.ShowAds("rv1", results.Add); // not loaded yet
      ironSource.ShowAds("none", results.Add);
      // Results come in call order: AdsManager after its frame, AdsFacebook, the unloaded rv1,
      // then the unknown id.
      Assert.Equal(new[] { false, false, false, false }, results);
      Assert.False(unity.AdAvailable("video"));
    }
  }
}
