using System;

namespace CyreLor.ROADRESQUE
{
    /// <summary>
    /// The farm references of Road Rescue.
    /// </summary>
    [Serializable]
    public class ReferenceFarmResque : ReferenceCollection
    {
        public ReferenceFarmResque()
        {
            Type = ReferenceType.FarmRescue;
        }
    }

    /// <summary>
    /// The actions paid by watching ads (ReferencePriceAds items).
    /// </summary>
    [Serializable]
    public class ReferenceActionsADS : ReferenceCollection
    {
        public ReferenceActionsADS()
        {
            Type = ReferenceType.Actions;
        }
    }
}
