/*
 * Describes farm plants and the farm slots they grow in. A slot built from its reference starts
 * with that reference's plant id and finds its DataPlant through the Plants data by that id. It
 * also keeps a seed count that AddSeeds raises. The slot saves the plant id and the seeds under
 * "plant" and "seeds", the keys Deserealize reads back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.FARM
{
  [Serializable]
  public class ReferencePlant : ReferenceIcon
  {
  }

  public class DataPlant : Data
  {
    public new ReferencePlant Reference => (ReferencePlant)base.Reference;

    public DataPlant(string id, IReference reference) : base(id, reference) { }
    public DataPlant(Dictionary<string, object> data) : base(data) { }
  }

  /// <summary>A slot of the farm and the plant it starts with.</summary>
  [Serializable]
  public class ReferenceSlotFarm : Reference
  {
    [field: SerializeField] public string PlantId { get; set; }
  }

  /// <summary>A slot of the farm: the plant that grows in it and the seeds put in it.</summary>
  public class DataSlotFarm : Data
  {
    private string plantId;

    public double SeedsCount { get; private set; }
    public event Action OnSeedsAdded;

    public new ReferenceSlotFarm Reference => (ReferenceSlotFarm)base.Reference;
    /// <summary>
    /// Looked up on each read, so it follows plantId after a load.
    /// </summary>
    public DataPlant DataPlant => ReferenceType.Plants.GetData<DataPlant>(plantId);

    public DataSlotFarm(string id, IReference reference) : base(id, reference)
    {
      plantId = Reference.PlantId;
    }

    public DataSlotFarm(Dictionary<string, object> data) : base(data) { }

    public void AddSeeds(double amount)
    {
      SeedsCount += amount;
      OnSeedsAdded?.Invoke();
      Send();
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      // A save without "plant" keeps the id the slot already holds.
      plantId = data.Extract<string>("plant") ?? plantId;
      SeedsCount = data.Extract<double>("seeds");
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["plant"] = plantId;
      data["seeds"] = SeedsCount;
      return data;
    }
  }
}
