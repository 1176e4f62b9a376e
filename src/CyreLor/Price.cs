using System;
using System.Globalization;
using UnityEngine;

namespace CyreLor
{
  /// <summary>Whoever prices are taken from and rewards are given to: the player's resources.</summary>
  public interface IPayer
  {
    double GetAmount(string resourceId);
    void Change(string resourceId, double amount);
  }

  /// <summary>A price of an amount of one resource.</summary>
  [Serializable]
  public class ReferencePriceResource : Reference
  {
    [field: SerializeField] public string ResourceId { get; set; }
    [field: SerializeField] public double Amount { get; set; }

    public double GetAmount(IPayer payer) => Amount;

    public bool Check(IPayer payer) => payer.GetAmount(ResourceId) >= GetAmount(payer);

    /// <summary>Takes the amount when the payer has it; false otherwise.</summary>
    public bool Pay(IPayer payer)
    {
      if (!Check(payer)) return false;
      payer.Change(ResourceId, -GetAmount(payer));
      return true;
    }

    /// <summary>The icon of the resource paid.</summary>
    public string Icon => ReferenceType.Resources.GetRefs<ReferenceCollection>()?.Get<ReferenceIcon>(ResourceId)?.Icon;
  }

  /// <summary>A reward of an amount of one resource.</summary>
  [Serializable]
  public class ReferenceRewardUniversal : ReferenceIcon
  {
    [field: SerializeField] public string ResourceId { get; set; }
    [field: SerializeField] public double Amount { get; set; }

    public double GetAmount(IPayer payer) => Amount;

    public string GetAmountString(IPayer payer) => GetAmount(payer).ToString(CultureInfo.InvariantCulture);

    /// <summary>Gives the amount and tells the callback it was given.</summary>
    public void Do(IPayer payer, Action<bool> callback, double amount)
    {
      payer.Change(ResourceId, amount);
      callback?.Invoke(true);
    }

    public void Pay(IPayer payer) => Do(payer, null, GetAmount(payer));

    public ReferenceRewardUniversal Clone() => (ReferenceRewardUniversal)MemberwiseClone();
  }
}
