using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.FARM
{
  /// <summary>A rank: its level and the experience it takes.</summary>
  [Serializable]
  public class ReferenceRank : Reference
  {
    [field: SerializeField] public int Level { get; set; }
    [field: SerializeField] public double Experience { get; set; }
  }

  public interface IRankSystem
  {
    ReferenceRank Current { get; }
  }

  /// <summary>The rank static: the player's rank is the highest one whose experience the player has.</summary>
  public class RankSystem : StaticBehaviour, IRankSystem
  {
    [SerializeField] private string experienceId = "resources.experience";
    [SerializeField] private List<ReferenceRank> ranks = new List<ReferenceRank>();

    public override StaticType StaticType => StaticType.RankSystem;

    public ReferenceRank Current => ranks.FindLast(rank => rank.Experience <= Payer.GetAmount(experienceId));
  }
}
