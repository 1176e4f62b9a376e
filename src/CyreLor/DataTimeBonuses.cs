using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
  /// <summary>A bonus that runs for a time once bought.</summary>
  [Serializable]
  public class ReferenceTimeBonus : ReferenceIcon
  {
    /// <summary>Seconds that one purchase adds.</summary>
    [field: SerializeField] public float Duration { get; set; }
    [field: SerializeField] public ReferencePriceResource Price { get; set; }
  }

  /// <summary>
  /// A bonus's time left. While it runs it counts down on the frame loop (through the Coroutines static)
  /// and tells its listeners each second and when it ends.
  /// </summary>
  public class DataTimeBonus : Data
  {
    private readonly Clamper left = new Clamper(0, float.MaxValue, 0);
    private bool running;

    /// <summary>The seconds left; reads as a number.</summary>
    public Clamper Left => left;
    public new ReferenceTimeBonus Reference => (ReferenceTimeBonus)base.Reference;

    public DataTimeBonus(string id, IReference reference) : base(id, reference) { }
    public DataTimeBonus(Dictionary<string, object> data) : base(data) { }

    /// <summary>Pays the price, unless told not to, and runs the bonus its duration longer.</summary>
    public void Buy(IPayer payer, bool pay = true)
    {
      if (pay && !Reference.Price.Pay(payer)) return;
      left.current += Reference.Duration;
      Send();
      Run();
    }

    /// <summary>Counts the time left down, once, while there is some.</summary>
    internal void Run()
    {
      if (running || left.current <= 0) return;
      var coroutines = StaticType.Coroutines.Instance<ICoroutines>();
      if (coroutines == null)
      {
        Debug.LogWarning("No static Coroutines to count " + Id + " down");
        return;
      }
      running = true;
      coroutines.StartStaticCoroutine(null, CountDown());
    }

    private IEnumerator CountDown()
    {
      while (left.current > 0)
      {
        float step = Math.Min(1f, left.current);
        yield return new WaitForSeconds(step);
        left.current = Math.Max(0, left.current - step);
        Send();
      }
      running = false;
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      left.current = data.Extract<float>("left");
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["left"] = left.current;
      return data;
    }
  }

  public class DataTimeBonuses : DataCollection<DataTimeBonus>
  {
    protected override ReferenceType ReferenceType => ReferenceType.TimeBonuses;

    /// <summary>Bonuses saved while running go on counting.</summary>
    protected override void Extract(Dictionary<string, object> fullData)
    {
      base.Extract(fullData);
      foreach (DataTimeBonus bonus in Items) bonus.Run();
    }
  }
}
