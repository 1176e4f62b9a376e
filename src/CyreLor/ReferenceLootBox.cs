using System;
using UnityEngine;

namespace CyreLor
{
  /// <summary>A reward drawn by its weight among others; weights are set as percents.</summary>
  [Serializable]
  public class ReferenceRewardWeight : ReferenceRewardUniversal
  {
    [field: SerializeField] public double Weight { get; set; }
  }

  /// <summary>A kind of loot box: the player's boxes of it are the resource of its id; Rewards are ReferenceRewardWeight.</summary>
  [Serializable]
  public class ReferenceLootBox : ReferenceIcon
  {
    [field: SerializeField] public ReferenceCollection Rewards { get; set; } = new ReferenceCollection();
  }
}
