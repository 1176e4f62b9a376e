using System;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Defaults to never ready, with Show, Load and UnSubscribe doing nothing. Subclasses override
    /// these for each ad format.
    /// </summary>
    public class AdsLogicBase
    {
        public Action<string, bool> OnAdsComplete { get; set; }

        public virtual bool Ready => false;

        public virtual void Show(params object[] parameters)
        {

        }

        public virtual void Load(params object[] parameters)
        {
            
        }

        public virtual void UnSubscribe()
        {

        }
    }
}
