using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyreLor.UI.MERGE
{
    /// <summary>A merge unit: its level, its icon in a slot and its icon while not yet reached.</summary>
    [Serializable]
    public class ReferenceUnitMerge : ReferenceIcon
    {
        [field: SerializeField] public long Level { get; set; }
        [field: SerializeField] public string IconSlot { get; set; }
        [field: SerializeField] public string IconHidden { get; set; }
    }

    /// <summary>How many units of a level the player holds (Value); two of a level make one of the next.</summary>
    public class DataUnitMerge : DataValue<long>
    {
        public new ReferenceUnitMerge Reference => (ReferenceUnitMerge)base.Reference;
        public long Amount => Value;
        /// <summary>The unit of the next level; null at the top.</summary>
        public DataUnitMerge NextUnit => ReferenceType.Units.GetDatas<DataUnitsMerge>().ItemsByLevel.GetValueOrDefault(Reference.Level + 1);

        public DataUnitMerge(string id, IReference reference) : base(id, reference) { }
        public DataUnitMerge(Dictionary<string, object> data) : base(data) { }
    }

    public class DataUnitsMerge : DataCollection<DataUnitMerge>
    {
        protected override ReferenceType ReferenceType => ReferenceType.Units;

        public Dictionary<long, DataUnitMerge> ItemsByLevel => Items.Cast<DataUnitMerge>().ToDictionary(unit => unit.Reference.Level);
        /// <summary>The unit of the highest level the player holds; null when none.</summary>
        public DataUnitMerge CurrentUnit => Items.Cast<DataUnitMerge>().Where(unit => unit.Amount > 0).OrderBy(unit => unit.Reference.Level).LastOrDefault();
    }

    /// <summary>The merge game's profile: the shared collections and the units, under "units".</summary>
    public class ProfileMerge : ProfileGame
    {
        public ProfileMerge() : base(new Dictionary<string, DataCollection> { ["units"] = new DataUnitsMerge() }) { }
    }
}
