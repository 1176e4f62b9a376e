using System;
using Store;
using UnityEngine;

namespace CyreLor
{
  /// <summary>
  /// The in-app static: buys store products and tells the analytics statics of each paid one; on the
  /// UI static's RestoreTransactions it counts each product the store restores and the profile lacks.
  /// </summary>
  public class InAppManager : StaticBehaviour
  {
    public override StaticType StaticType => StaticType.InApp;

    private void Start()
    {
      UI.AddSubscriber(this);
    }

    public override void Reaction(Message message, params object[] parameters)
    {
      base.Reaction(message, parameters);
      if (message != Message.RestoreTransactions) return;
      // A restored product is not a new sale: no analytics transaction.
      StoreBilling.Restore((productId, transactionId) =>
      {
        var purchase = ReferenceType.Purchases.GetData<DataPurchase>(productId);
        if (purchase != null && purchase.Count == 0) purchase.Purchased(transactionId);
      });
    }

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
