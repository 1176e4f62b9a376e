using System;
using Store;
using UnityEngine;

namespace CyreLor
{
  /// <summary>The in-app static: buys store products and tells the analytics statics of each paid one.</summary>
  public class InAppManager : StaticBehaviour
  {
    public override StaticType StaticType => StaticType.InApp;

    public void Buy(DataPurchase purchase)
    {
      StoreBilling.Purchase(purchase.ReferenceId, transactionId =>
      {
        if (transactionId == null)
        {
          Debug.LogWarning("Purchase not paid: " + purchase.ReferenceId);
          return;
        }
        purchase.Purchased(transactionId);
        foreach (StaticType type in Enum.GetValues(typeof(StaticType))) type.Instance<AnalyticsBase>()?.SendPurchase(purchase);
      });
    }
  }
}
