/*
 * The data manager finds the profile class by its name or full name, makes it and fills it from
 * the JSON saved under SaveKey in PlayerPrefs, all in Awake. Save writes the serialized profile
 * back and runs on pause and quit. If no class matches, Profile stays null and Save does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace CyreLor
{
  public interface IDataManager
  {
    ProfileBase Profile { get; }
    ReferencesContainerBase References { get; }
  }

  /// <summary>
  /// The data static: makes the profile of the class named in profileClass, reads the saved profile
  /// (JSON in PlayerPrefs) when it wakes and writes it on pause and quit.
  /// </summary>
  public class DataManager : StaticBehaviour, IDataManager
  {
    public const string SaveKey = "profile";

    [SerializeField] private string profileClass = nameof(ProfileBase);
    [SerializeField] private ReferencesContainerBase references;

    public override StaticType StaticType => StaticType.Data;
    public ProfileBase Profile { get; private set; }
    public ReferencesContainerBase References => references;

    protected override void Awake()
    {
      base.Awake();
      // Only the assembly that defines ProfileBase is searched, so a profile class must live
      // there; if several types match, the first one found is used.
      var type = typeof(ProfileBase).Assembly.GetTypes().FirstOrDefault(t => (t.Name == profileClass || t.FullName == profileClass) && typeof(ProfileBase).IsAssignableFrom(t));
      if (type == null)
      {
        Debug.LogError("No profile class " + profileClass);
        return;
      }
      Profile = (ProfileBase)Activator.CreateInstance(type);
      // Without a save the profile still goes through Deserealize, with an empty dictionary.
      var saved = PlayerPrefs.HasKey(SaveKey)
        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(PlayerPrefs.GetString(SaveKey))
        : new Dictionary<string, object>();
      Profile.Deserealize(saved);
    }

    public void Save()
    {
      if (Profile == null) return;
      PlayerPrefs.SetString(SaveKey, JsonConvert.SerializeObject(Profile.Serialize()));
      PlayerPrefs.Save();
    }

    private void OnApplicationPause(bool paused)
    {
      // Only going into pause saves; coming back does not.
      if (paused) Save();
    }

    private void OnApplicationQuit()
    {
      Save();
    }
  }
}
