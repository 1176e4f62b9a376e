namespace CyreLor.HERO
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using CyreLor.ANIMAL;

    /// <summary>
    /// A hero unit: name, picture, description, place in the list, the store purchase that unlocks
    /// it (if any), else the amount of a resource that does, and whether the player starts with it.
    /// </summary>
    [Serializable]
    public class ReferenceUnitHero : ReferenceIcon
    {
        [field: SerializeField] public string Description { get; set; }
        [field: SerializeField] public string PurchaseId { get; set; }
        [field: SerializeField] public ReferencePriceResource Unlock { get; set; } = new ReferencePriceResource();
        [field: SerializeField] public bool Current { get; set; }
    }

    /// <summary>A hero unit of the player: whether it is the one in use (saved).</summary>
    public class DataUnitHero : Data
    {
        public bool Current { get; private set; }
        public new ReferenceUnitHero Reference => (ReferenceUnitHero)base.Reference;
        /// <summary>The store purchase that unlocks the unit; null when it has none.</summary>
        public DataPurchase DataPurchase => ReferenceType.Purchases.GetData<DataPurchase>(Reference.PurchaseId);

        public DataUnitHero(string id, IReference reference) : base(id, reference)
        {
            Current = Reference.Current;
        }

        public DataUnitHero(Dictionary<string, object> data) : base(data) { }

        /// <summary>A store unit once bought; any other once the player holds its unlock amount.</summary>
        public bool Available(IPayer payer) => DataPurchase != null ? DataPurchase.Count > 0 : Reference.Unlock.Check(payer);

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            Current = data.Extract<bool>("current");
        }

        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            data["current"] = Current;
            return data;
        }
    }

    public class DataUnitsHero : DataCollection<DataUnitHero>
    {
        protected override ReferenceType ReferenceType => ReferenceType.Units;
    }

    /// <summary>The hero games' profile: the shared collections, purchases, towers and units.</summary>
    public class ProfileHero : ProfileGame
    {
        public ProfileHero() : base(new Dictionary<string, DataCollection>
        {
            ["purchases"] = new DataPurchases(), ["towers"] = new DataTowersHero(), ["units"] = new DataUnitsHero()
        }) { }
    }
}
