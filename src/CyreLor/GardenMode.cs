namespace CyreLor
{
  /// <summary>What the garden shows: the plants to harvest, or the income they bring.</summary>
  public enum GardenMode { Harvest, Income }
}
