/*
 * Loads a translation table from a JSON resource embedded in the assembly, then picks the current
 * language: the one saved in PlayerPrefs if the table has it, otherwise the table's first
 * language. Lookups translate a key in the current language. Choosing a language saves it and
 * sends TranslateAll through the UI static. The version and coroutine statics here register under
 * their StaticType through StaticBehaviour's Awake.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace CyreLor
{
  public interface ILocalization
  {
    List<SystemLanguage> GetAvailableLanguages();
    void SetSystemLanguage(SystemLanguage language);
    bool TryLocalize(string key, out string text);
  }

  /// <summary>
  /// The localization static: translates keys from the table shipped with the code
  /// (Localization.json: language, then key, then text). A pick is kept in PlayerPrefs and tells the UI
  /// to translate again.
  /// </summary>
  public class Localization : StaticBehaviour, ILocalization
  {
    public const string LanguageKey = "language";
    private Dictionary<string, Dictionary<string, string>> table;
    private SystemLanguage current;

    public override StaticType StaticType => StaticType.Localization;

    protected override void Awake()
    {
      base.Awake();
      using (var stream = typeof(Localization).Assembly.GetManifestResourceStream("CyreLor.Localization.json"))
      using (var reader = new StreamReader(stream))
      {
        table = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(reader.ReadToEnd());
      }
      // The table needs at least one language, since the first one is the fallback.
      var languages = GetAvailableLanguages();
      var saved = PlayerPrefs.GetString(LanguageKey, languages[0].ToString());
      // An unmatched name gives SystemLanguage's default value, which the next line replaces
      // unless the table holds it.
      current = languages.FirstOrDefault(language => language.ToString() == saved);
      if (!languages.Contains(current)) current = languages[0];
    }

    public List<SystemLanguage> GetAvailableLanguages()
    {
      // Any table key that is not a SystemLanguage name makes Enum.Parse throw.
      return table.Keys.Select(name => (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), name)).ToList();
    }

    public void SetSystemLanguage(SystemLanguage language)
    {
      // Set before TranslateAll, so listeners that translate in response read the new language.
      current = language;
      PlayerPrefs.SetString(LanguageKey, language.ToString());
      StaticType.UI.Reaction(Message.TranslateAll);
    }

    public bool TryLocalize(string key, out string text)
    {
      text = null;
      // False, with text null, when the key is null, the language is not in the table, or the key
      // is missing.
      return key != null && table.TryGetValue(current.ToString(), out var texts) && texts.TryGetValue(key, out text);
    }
  }

  public interface IDevelopmentInfo
  {
    string Version { get; }
  }

  /// <summary>The development-info static: the application's version.</summary>
  public class DevelopmentInfo : StaticBehaviour, IDevelopmentInfo
  {
    public override StaticType StaticType => StaticType.DevelopmentInfo;
    public string Version => Application.version;
  }

  public interface ICoroutines
  {
    Coroutine StartStaticCoroutine(Object owner, System.Collections.IEnumerator routine);
  }

  /// <summary>Runs coroutines for objects that may be hidden or gone before the coroutine ends.</summary>
  public class Coroutines : StaticBehaviour, ICoroutines
  {
    public override StaticType StaticType => StaticType.Coroutines;

    /// <summary>
    /// Runs on this static's own behaviour, so the routine continues when the caller is disabled or
    /// destroyed.
    /// </summary>
    public Coroutine StartStaticCoroutine(Object owner, System.Collections.IEnumerator routine) => StartCoroutine(routine);
  }
}
