using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
  /// <summary>A run of rewards given one at a time, such as a daily bonus.</summary>
  [Serializable]
  public class ReferenceRewardCounter : Reference
  {
    [field: SerializeField] public ReferenceCollection Rewards { get; set; } = new ReferenceCollection();
    [field: SerializeField] public ReferenceRequirementTime Requirement { get; set; } = new ReferenceRequirementTime();
  }

  /// <summary>How many rewards of its run the player has had.</summary>
  public class DataRewardCounter : Data
  {
    public int Counter { get; private set; }
    public new ReferenceRewardCounter Reference => (ReferenceRewardCounter)base.Reference;

    public DataRewardCounter(string id, IReference reference) : base(id, reference) { }
    public DataRewardCounter(Dictionary<string, object> data) : base(data) { }

    /// <summary>The current reward; the counter moves on to the next.</summary>
    public ReferenceRewardUniversal Get()
    {
      var reward = (ReferenceRewardUniversal)Reference.Rewards.Items[Counter];
      Counter++;
      Send();
      return reward;
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      Counter = data.Extract<int>("counter");
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["counter"] = Counter;
      return data;
    }
  }

  public class DataRewardsCounter : DataCollection<DataRewardCounter>
  {
    protected override ReferenceType ReferenceType => ReferenceType.RewardsCounter;
  }

  /// <summary>
  /// A wait of Period seconds from the last Update, whose time is kept in the payer's resource ResourceId
  /// (Unix seconds); never updated, it has passed.
  /// </summary>
  [Serializable]
  public class ReferenceRequirementTime : Reference
  {
    [field: SerializeField] public string ResourceId { get; set; }
    [field: SerializeField] public double Period { get; set; }

    private static double Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    /// <summary>Seconds still to wait; zero or less when the requirement has passed.</summary>
    public double Left => Period - (Now - (ReferenceType.Resources.GetData<DataResource>(ResourceId)?.Value ?? 0));

    /// <summary>Starts the wait again from now.</summary>
    public void Update(IPayer payer) => payer.Change(ResourceId, Now - payer.GetAmount(ResourceId));
  }
}
