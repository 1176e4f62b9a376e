/*
 * Sends analytics to Amplitude. Awake initializes the shared instance with the serialized key, and
 * SendEvent logs each event after the base handling. SendPurchase turns a purchase into a
 * "transaction" event.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class AmplitudeAPI : AnalyticsBase
    {
        [SerializeField] private string id = "YOUR_AMPLITUDE_API_KEY";
        public override StaticType StaticType => StaticType.AnalyticsAmplitude;

        protected override void Awake()
        {
            base.Awake();
            Amplitude.getInstance().init(id);
        }

        public override void SendEvent(string eventName, Dictionary<string, object> data)
        {
            base.SendEvent(eventName, data);
            Amplitude.getInstance().logEvent(eventName, data);
        }

        public override void SendPurchase(IInAppItem item)
        {
            base.SendPurchase(item);
            var data = new Dictionary<string, object>();
            data["inapp_id"] = item.ID;
            data["currency"] = item.ISO;
            // Stored as a float through an explicit cast.
            data["price"] = (float)item.LocalizedPrice;
            data["transaction_id"] = item.TransactionID;
            // This goes through the override, so base.SendEvent runs for the purchase as well as
            // base.SendPurchase.
            SendEvent("transaction", data);
        }
    }
}
