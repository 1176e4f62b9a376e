using System;
using System.Collections.Generic;
using System.Globalization;

namespace CyreLor
{
  public static partial class ExtensionsBase
  {
    private static readonly string[] farmSuffixes = { "", "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae", "af" };
    private static readonly int[] timeUnits = { 86400, 3600, 60, 1 };
    private static readonly string[] timeNames = { "d", "h", "m", "s" };

    /// <summary>A farm amount in thousands-groups with a suffix, cut to about <paramref name="digits"/> digits: 1234.5 with 3 gives "1.23K".</summary>
    public static string ToFormatNumberFarm(this double value, int digits)
    {
      int group = 0;
      while (Math.Abs(value) >= 1000 && group < farmSuffixes.Length - 1)
      {
        value /= 1000;
        group++;
      }
      int whole = Math.Abs(value) < 1 ? 1 : (int)Math.Floor(Math.Log10(Math.Abs(value))) + 1;
      int decimals = group == 0 ? 0 : Math.Max(0, digits - whole);
      double scale = Math.Pow(10, decimals);
      // Cut, not rounded, so 999.99K never shows as 1000K.
      value = Math.Truncate(Math.Round(value * scale, 6)) / scale;
      return value.ToString(decimals == 0 ? "0" : "0." + new string('#', decimals), CultureInfo.InvariantCulture) + farmSuffixes[group];
    }

    /// <summary>
    /// Seconds in at most <paramref name="units"/> units from the largest one not zero: "1h 30m", or "1:30:00"
    /// as a clock. A unit left out adds its time to the next smaller one shown; translated names come from
    /// the keys "time_d", "time_h", "time_m", "time_s".
    /// </summary>
    public static string GetTimeString(this int seconds, int units, bool clock, bool noDays, bool noHours, bool noMinutes, bool noSeconds, bool translate)
    {
      bool[] shown = { !noDays, !noHours, !noMinutes, !noSeconds };
      int last = Array.LastIndexOf(shown, true);
      var parts = new List<string>();
      int left = Math.Max(0, seconds);
      for (int i = 0, taken = 0; i <= last && taken < units; i++)
      {
        if (!shown[i]) continue;
        int amount = left / timeUnits[i];
        left -= amount * timeUnits[i];
        if (amount == 0 && taken == 0 && i < last) continue;
        taken++;
        // A clock keeps its zeros; words leave them out.
        if (amount == 0 && parts.Count > 0 && !clock) continue;
        if (clock) parts.Add(amount.ToString(parts.Count == 0 ? "0" : "00", CultureInfo.InvariantCulture));
        else parts.Add(amount + (translate ? ("time_" + timeNames[i]).Translate() : timeNames[i]));
      }
      return string.Join(clock ? ":" : " ", parts);
    }
  }
}
