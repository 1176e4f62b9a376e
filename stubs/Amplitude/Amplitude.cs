// Stand-in for the Amplitude analytics SDK for Unity (Amplitude.getInstance, init, logEvent), not
// the real SDK. Nothing is sent anywhere: the events logged after init are kept in Events.
using System.Collections.Generic;
using UnityEngine;

public class Amplitude
{
    private static readonly Amplitude instance = new Amplitude();

    /// <summary>The API key given to init; null before.</summary>
    public string ApiKey { get; private set; }
    /// <summary>The events logged since init, with their properties.</summary>
    public List<(string name, IDictionary<string, object> properties)> Events { get; } = new List<(string, IDictionary<string, object>)>();

    public static Amplitude getInstance() => instance;

    public void init(string apiKey)
    {
        ApiKey = apiKey;
        Events.Clear();
    }

    public void logEvent(string eventName, IDictionary<string, object> eventProperties)
    {
        if (ApiKey == null) Debug.LogError("Amplitude: logEvent before init: " + eventName);
        else Events.Add((eventName, eventProperties));
    }
}
