namespace CyreLor
{
  public static partial class ExtensionsBase
  {
    /// <summary>Seconds as minutes and seconds, e.g. 75.4 as "01:15".</summary>
    public static string ToTime(this float seconds)
    {
      int total = (int)seconds;
      return (total / 60).ToString("00") + ":" + (total % 60).ToString("00");
    }
  }
}
