using System;
using UnityEngine;

namespace CyreLor
{
  /// <summary>
  /// The reward for a leaderboard place, or for the places from Place to MaxPlace, shown in Color.
  /// The references hold them under ReferenceType.RewardPlaces.
  /// </summary>
  [Serializable]
  public class ReferenceRewardPlace : ReferenceRewardUniversal
  {
    [field: SerializeField] public int Place { get; set; }
    [field: SerializeField] public int MaxPlace { get; set; }
    [field: SerializeField] public Color Color { get; set; } = Color.white;
  }
}
