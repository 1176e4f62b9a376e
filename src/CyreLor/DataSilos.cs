using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyreLor
{
  /// <summary>A level of the storage: its period and gain in minutes, its price; a level-up level changes the grade.</summary>
  [Serializable]
  public class ReferenceSilo : Reference
  {
    [field: SerializeField] public int Period { get; set; }
    [field: SerializeField] public int Delta { get; set; }
    [field: SerializeField] public bool LevelUp { get; set; }
    [field: SerializeField] public ReferencePriceResource Price { get; set; }
  }

  /// <summary>The storage's levels, in order; the icon of grade n is SiloIconsPath + "_" + n.</summary>
  [Serializable]
  public class ReferenceSilos : ReferenceCollection
  {
    [field: SerializeField] public string SiloIconsPath { get; set; }
  }

  /// <summary>A level of the storage and whether it was bought.</summary>
  public class DataSilo : Data
  {
    public bool Bought { get; private set; }
    public new ReferenceSilo Reference => (ReferenceSilo)base.Reference;

    public DataSilo(string id, IReference reference) : base(id, reference) { }
    public DataSilo(Dictionary<string, object> data) : base(data) { }

    internal void Buy()
    {
      Bought = true;
      Send();
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      Bought = data.Extract<bool>("bought");
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["bought"] = Bought;
      return data;
    }
  }

  /// <summary>The storage: the first level is had from the start, each next one is bought.</summary>
  public class DataSilos : DataCollection<DataSilo>
  {
    public event Action OnLevelBought;

    protected override ReferenceType ReferenceType => ReferenceType.Silos;
    public new ReferenceSilos Reference => (ReferenceSilos)base.Reference;

    public int CurrentLevel => Math.Max(0, Items.FindLastIndex(item => ((DataSilo)item).Bought));
    /// <summary>The level-up levels reached.</summary>
    public int CurrentGrade => Items.Take(CurrentLevel + 1).Count(item => ((DataSilo)item).Reference.LevelUp);
    public bool MaxLevel => CurrentLevel >= Items.Count - 1;
    public DataSilo CurrentSilo => (DataSilo)Items[CurrentLevel];
    public DataSilo NextSilo => MaxLevel ? null : (DataSilo)Items[CurrentLevel + 1];

    /// <summary>Pays the next level's price and gets it; nothing when maxed or not affordable.</summary>
    public void Buy(IPayer payer)
    {
      if (MaxLevel || !NextSilo.Reference.Price.Pay(payer)) return;
      NextSilo.Buy();
      OnLevelBought?.Invoke();
    }
  }
}
