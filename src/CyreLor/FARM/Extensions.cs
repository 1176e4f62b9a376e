namespace CyreLor.FARM
{
  /// <summary>Helpers of the farm game.</summary>
  public static class Extensions
  {
    /// <summary>A random value from 0 up to the number, or, signed, from minus the number up to it.</summary>
    public static float GetRnd(this int max, bool signed = false) => UnityEngine.Random.Range(signed ? -max : 0f, max);
  }
}
