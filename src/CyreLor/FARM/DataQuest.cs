using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.FARM
{
  public enum QuestState { Active, Completed, Collected }

  /// <summary>A quest to gather an amount of a resource, and its reward.</summary>
  [Serializable]
  public class ReferenceQuestResource : ReferenceIcon
  {
    [field: SerializeField] public string ResourceId { get; set; }
    [field: SerializeField] public double Amount { get; set; }
    [field: SerializeField] public ReferenceRewardUniversal Reward { get; set; }
  }

  /// <summary>A quest's state; a completed quest gives its reward when collected.</summary>
  public class DataQuest : Data
  {
    private QuestState state;

    public QuestState State
    {
      get => state;
      set
      {
        state = value;
        Send();
      }
    }

    public DataQuest(string id, IReference reference) : base(id, reference) { }
    public DataQuest(Dictionary<string, object> data) : base(data) { }

    /// <summary>Gives the reward of a completed quest and marks it collected; false otherwise.</summary>
    public virtual bool Collect(IPayer payer)
    {
      if (state != QuestState.Completed) return false;
      ((ReferenceQuestResource)Reference).Reward.Pay(payer);
      State = QuestState.Collected;
      return true;
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      state = data.Extract<QuestState>("state");
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["state"] = state;
      return data;
    }
  }
}
