using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace CyreLor
{
  /// <summary>A store product as the analytics see it: id, currency, price and transaction.</summary>
  public interface IInAppItem
  {
    string ID { get; }
    string ISO { get; }
    decimal LocalizedPrice { get; }
    string TransactionID { get; }
  }

  /// <summary>A store product: its name, icon and price in a currency (ISO code).</summary>
  [Serializable]
  public class ReferencePurchase : ReferenceIcon
  {
    [field: SerializeField] public double BaseCost { get; set; }
    [field: SerializeField] public string ISO { get; set; } = "USD";
  }

  /// <summary>How many times the player bought a store product.</summary>
  public class DataPurchase : Data, IInAppItem
  {
    public long Count { get; private set; }
    public new ReferencePurchase Reference => (ReferencePurchase)base.Reference;
    public string ID => ReferenceId;
    public string ISO => Reference.ISO;
    public decimal LocalizedPrice => (decimal)Reference.BaseCost;
    public string TransactionID { get; private set; }
    /// <summary>The price to show, e.g. "4.99 USD".</summary>
    public string FullPrice => Reference.BaseCost.ToString("0.##", CultureInfo.InvariantCulture) + " " + ISO;

    public DataPurchase(string id, IReference reference) : base(id, reference) { }
    public DataPurchase(Dictionary<string, object> data) : base(data) { }

    /// <summary>Starts the purchase through the in-app static; Count rises only when the store is paid.</summary>
    public void Buy()
    {
      var inApp = StaticType.InApp.Instance<InAppManager>();
      if (inApp == null) Debug.LogWarning("No in-app static to buy " + ReferenceId);
      else inApp.Buy(this);
    }

    internal void Purchased(string transactionId)
    {
      TransactionID = transactionId;
      Count++;
      Send();
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      Count = data.Extract<long>("count");
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["count"] = Count;
      return data;
    }
  }

  public class DataPurchases : DataCollection<DataPurchase>
  {
    protected override ReferenceType ReferenceType => ReferenceType.Purchases;
  }
}
