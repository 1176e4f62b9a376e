using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.FARM
{
  /// <summary>Goods of the shop: a price and the reward it buys.</summary>
  [Serializable]
  public class ReferenceGoods : ReferenceIcon
  {
    [field: SerializeField] public ReferencePriceResource Price { get; set; }
    [field: SerializeField] public ReferenceRewardUniversal Reward { get; set; }
  }

  public abstract class DataGoods : Data
  {
    public new ReferenceGoods Reference => (ReferenceGoods)base.Reference;

    protected DataGoods(string id, IReference reference) : base(id, reference) { }
    protected DataGoods(Dictionary<string, object> data) : base(data) { }

    /// <summary>Pays the price and gives the reward; false when the price cannot be paid.</summary>
    public bool Buy(IPayer payer)
    {
      if (!Reference.Price.Pay(payer)) return false;
      Reference.Reward.Pay(payer);
      Send();
      return true;
    }
  }

  /// <summary>An action of the shop: a pack of resources.</summary>
  public class DataAction : DataGoods
  {
    public DataAction(string id, IReference reference) : base(id, reference) { }
    public DataAction(Dictionary<string, object> data) : base(data) { }
  }

  /// <summary>A time warp of the shop: the resources that a span of time would bring.</summary>
  public class DataTimeWarp : DataGoods
  {
    public DataTimeWarp(string id, IReference reference) : base(id, reference) { }
    public DataTimeWarp(Dictionary<string, object> data) : base(data) { }
  }
}
