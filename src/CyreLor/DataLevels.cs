using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
  /// <summary>A level: the prefab that holds it and the reward for passing it.</summary>
  [Serializable]
  public class ReferenceLevel : ReferenceIcon
  {
    [field: SerializeField] public string Prefab { get; set; }
    [field: SerializeField] public ReferenceRewardUniversal Reward { get; set; } = new ReferenceRewardUniversal();
  }

  /// <summary>The levels of a game, in the order they are played.</summary>
  [Serializable]
  public class ReferenceLevels : ReferenceCollection
  {
    public ReferenceLevels()
    {
      Type = ReferenceType.Scenes;
    }
  }

  /// <summary>Whether the player passed a level, and how long the pass took, in seconds.</summary>
  public class DataLevel : Data
  {
    public bool Completed { get; private set; }
    public float Duration { get; private set; }
    public new ReferenceLevel Reference => (ReferenceLevel)base.Reference;

    public DataLevel(string id, IReference reference) : base(id, reference) { }
    public DataLevel(Dictionary<string, object> data) : base(data) { }

    /// <summary>Marks the level passed in the given seconds.</summary>
    public void Complete(float duration)
    {
      Completed = true;
      Duration = duration;
      Send();
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      Completed = data.Extract<bool>("completed");
      Duration = data.Extract<float>("duration");
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["completed"] = Completed;
      data["duration"] = Duration;
      return data;
    }
  }

  /// <summary>The player's levels: the current one is the first not yet passed.</summary>
  public class DataLevels : DataCollection<DataLevel>
  {
    protected override ReferenceType ReferenceType => ReferenceType.Scenes;

    /// <summary>The number of the current level, from 1.</summary>
    public int Current
    {
      get
      {
        int index = Items.FindIndex(item => !((DataLevel)item).Completed);
        return index >= 0 ? index + 1 : Items.Count + 1;
      }
    }
    /// <summary>The level to play; null when all are passed.</summary>
    public DataLevel CurrentLevel => Current <= Items.Count ? (DataLevel)Items[Current - 1] : null;
    /// <summary>The level passed last; null before the first pass.</summary>
    public DataLevel PreviousLevel => Current > 1 ? (DataLevel)Items[Current - 2] : null;
  }
}
