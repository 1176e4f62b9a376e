using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.FARM
{
  /// <summary>One grade of a bonus and its price.</summary>
  [Serializable]
  public class ReferenceBonusGrade : Reference
  {
    [field: SerializeField] public ReferencePriceResource Price { get; set; }
  }

  /// <summary>A bonus bought grade by grade; one attached to a slot group shows that slot's plant.</summary>
  [Serializable]
  public class ReferenceBonusFarm : ReferenceIcon
  {
    [field: SerializeField] public bool SlotAttachment { get; set; }
    [field: SerializeField] public int SlotGroup { get; set; }
    [field: SerializeField] public List<ReferenceBonusGrade> Grades { get; set; } = new List<ReferenceBonusGrade>();
  }

  /// <summary>A bonus of the farm: Grade is the number of its grades bought.</summary>
  public class DataBonusFarm : Data
  {
    public int Grade { get; private set; }

    public new ReferenceBonusFarm Reference => (ReferenceBonusFarm)base.Reference;

    public DataBonusFarm(string id, IReference reference) : base(id, reference) { }
    public DataBonusFarm(Dictionary<string, object> data) : base(data) { }

    /// <summary>Pays the next grade's price and rises a grade; false when there is none or it cannot be paid.</summary>
    public bool Buy(IPayer payer)
    {
      if (Grade >= Reference.Grades.Count || !Reference.Grades[Grade].Price.Pay(payer)) return false;
      Grade++;
      Send();
      return true;
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      Grade = data.Extract<int>("grade");
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["grade"] = Grade;
      return data;
    }
  }
}
