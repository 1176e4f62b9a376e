// Stand-in for the ironSource mediation SDK for Unity (IronSource.Agent, IronSourceEvents,
// IronSourceAdUnits, IronSourceError, IronSourcePlacement), not the real SDK. No ad is shown: a
// load makes ads ready on the next frame (rewarded videos load by themselves after init and after
// each show), a show of a ready ad runs its events as watched, a show of one not ready fails. The
// SDK's state lives on its events object, so a new world (EngineHost.Reset) starts a new SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public override string ToString() => code + " : " + description;
}

public class IronSourcePlacement
{
    private readonly string placementName;

    public IronSourcePlacement(string placementName) => this.placementName = placementName;

    public string getPlacementName() => placementName;
}

/// <summary>The SDK's calls; they act on the SDK object (IronSourceEvents).</summary>
public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    /// <summary>The app key the SDK was started with; null before init.</summary>
    public string AppKey => IronSourceEvents.Sdk.appKey;

    public void init(string appKey, params string[] adUnits) => IronSourceEvents.Sdk.Init(appKey, adUnits);
    public void validateIntegration() => Debug.Log("IronSource integration: " + (AppKey == null ? "not initialized" : "ok"));
    public void setAdaptersDebug(bool enabled) => IronSourceEvents.Sdk.adaptersDebug = enabled;
    /// <summary>No device here, so no advertising id: empty, as the SDK answers when it has none.</summary>
    public string getAdvertiserId() => string.Empty;
    public void onApplicationPause(bool isPaused) => IronSourceEvents.Sdk.paused = isPaused;
    public bool isInterstitialReady() => IronSourceEvents.Sdk.interstitialReady;
    public void loadInterstitial() => IronSourceEvents.Sdk.LoadInterstitial();
    public void showInterstitial(string placementName) => IronSourceEvents.Sdk.ShowInterstitial();
    public bool isRewardedVideoAvailable() => IronSourceEvents.Sdk.rewardedAvailable;
    public void showRewardedVideo(string placementName) => IronSourceEvents.Sdk.ShowRewarded(placementName);
}

/// <summary>The SDK's object in the scene: its events, its state, and loads finished on its next Update.</summary>
public class IronSourceEvents : MonoBehaviour
{
    public static event Action onInterstitialAdReadyEvent;
#pragma warning disable CS0067 // loads here do not fail, and nobody clicks
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
#pragma warning restore CS0067
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    private static IronSourceEvents sdk;
    internal static IronSourceEvents Sdk => sdk != null ? sdk : sdk = new GameObject("IronSourceEvents").AddComponent<IronSourceEvents>();

    internal string appKey;
    internal bool adaptersDebug, paused, interstitialReady, rewardedAvailable;
    private string[] adUnits = new string[0];
    private readonly List<Action> loads = new List<Action>();

    private void Update()
    {
        var done = loads.ToArray();
        loads.Clear();
        foreach (var load in done) load();
    }

    internal void Init(string key, string[] units)
    {
        if (string.IsNullOrEmpty(key))
        {
            Debug.LogError("IronSource: init without an app key");
            return;
        }
        appKey = key;
        adUnits = units;
        if (units.Contains(IronSourceAdUnits.REWARDED_VIDEO)) loads.Add(LoadRewarded);
    }

    internal void LoadInterstitial()
    {
        if (!adUnits.Contains(IronSourceAdUnits.INTERSTITIAL)) Debug.LogError("IronSource: interstitials not initialized");
        else loads.Add(() =>
        {
            interstitialReady = true;
            onInterstitialAdReadyEvent?.Invoke();
        });
    }

    internal void ShowInterstitial()
    {
        if (!interstitialReady)
        {
            onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError(509, "No ads to show"));
            return;
        }
        interstitialReady = false;
        onInterstitialAdOpenedEvent?.Invoke();
        onInterstitialAdShowSucceededEvent?.Invoke();
        onInterstitialAdClosedEvent?.Invoke();
    }

    internal void ShowRewarded(string placementName)
    {
        if (!rewardedAvailable)
        {
            onRewardedVideoAdShowFailedEvent?.Invoke(new IronSourceError(509, "No ads to show"));
            return;
        }
        rewardedAvailable = false;
        onRewardedVideoAvailabilityChangedEvent?.Invoke(false);
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement(placementName));
        onRewardedVideoAdClosedEvent?.Invoke();
        loads.Add(LoadRewarded);
    }

    private void LoadRewarded()
    {
        rewardedAvailable = true;
        onRewardedVideoAvailabilityChangedEvent?.Invoke(true);
    }
}
