using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// An analytics static: each provider sends the game's events and paid purchases to its SDK.
    /// </summary>
    public abstract class AnalyticsBase : StaticBehaviour
    {
        public virtual void SendEvent(string eventName, Dictionary<string, object> data)
        {
            Debug.Log($"[{StaticType}] event {eventName} ({data?.Count ?? 0} values)");
        }

        public virtual void SendPurchase(IInAppItem item)
        {
            Debug.Log($"[{StaticType}] purchase {item.ID} {item.LocalizedPrice} {item.ISO}");
        }
    }
}
