using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.ANIMAL
{
    /// <summary>A grade of a tower: the price of building on from it.</summary>
    [Serializable]
    public class ReferenceGradeHero
    {
        [field: SerializeField] public ReferencePriceResource Price { get; set; } = new ReferencePriceResource();
    }

    /// <summary>A tower and its grades, in building order.</summary>
    [Serializable]
    public class ReferenceTowerHero : Reference
    {
        [field: SerializeField] public List<ReferenceGradeHero> Grades { get; set; } = new List<ReferenceGradeHero>();
    }

    /// <summary>The grade a tower is built to (Value, from 0).</summary>
    public class DataTowerHero : DataValue<long>
    {
        public new ReferenceTowerHero Reference => (ReferenceTowerHero)base.Reference;
        public ReferenceGradeHero CurrentGrade => Reference.Grades[(int)Value];
        /// <summary>At the last grade there is nothing more to build.</summary>
        public bool Max => Value >= Reference.Grades.Count - 1;

        public DataTowerHero(string id, IReference reference) : base(id, reference) { }
        public DataTowerHero(Dictionary<string, object> data) : base(data) { }

        /// <summary>Pays the current grade's price and builds on to the next grade.</summary>
        public void Upgrade(IPayer payer)
        {
            if (!Max && CurrentGrade.Price.Pay(payer)) Set(Value + 1);
        }
    }

    public class DataTowersHero : DataCollection<DataTowerHero>
    {
        protected override ReferenceType ReferenceType => ReferenceType.Towers;
    }
}
