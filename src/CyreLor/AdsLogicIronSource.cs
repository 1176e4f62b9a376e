/*
 * Common state for IronSource ad logic: the placement name, a platform id and the result callback
 * that subclasses invoke. Ready defers to AdsLogicBase, which reports false.
 */
using System;
using UnityEngine;

namespace CyreLor
{
    public class AdsLogicIronSource : AdsLogicBase
    {
        protected string placementId = "";
        protected string platformId = "";
        protected Action<bool> callback;

        public override bool Ready => base.Ready;

        public AdsLogicIronSource(string placementId, string platformId, Action<bool> callback)
        {
            this.placementId = placementId;
            this.platformId = platformId;
            this.callback = callback;
        }
    }
}
