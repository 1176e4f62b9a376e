/*
 * Data objects hold the player's state of one reference and take one of two paths in: made from a
 * reference, where a value type starts from the reference's value, or made from a saved dictionary
 * through Deserealize. Serialize writes the same keys back. Any change goes through Set or
 * Complete-style methods that call Send, which raises OnChangedItem, the event a collection
 * listens to.
 */
using System;
using System.Collections.Generic;

namespace CyreLor
{
  /// <summary>The player's state of one reference; saved as a dictionary of values.</summary>
  public class Data
  {
    public string Id { get; protected set; }
    public string ReferenceId { get; protected set; }
    public IReference Reference { get; internal set; }
    public event Action OnChangedItem;

    public Data(string id, IReference reference)
    {
      Id = id;
      Reference = reference;
      ReferenceId = reference?.Id;
    }

    /// <summary>
    /// Reference stays null here; a collection that reads a saved data looks the reference up by
    /// ReferenceId and sets it afterwards.
    /// </summary>
    public Data(Dictionary<string, object> data)
    {
      Deserealize(data);
    }

    /// <summary>The amount that a drawer shows; datas without one show nothing.</summary>
    public virtual string AmountString => string.Empty;

    /// <summary>Tells the listeners that the data changed.</summary>
    public void Send() => OnChangedItem?.Invoke();

    public virtual void Deserealize(Dictionary<string, object> data)
    {
      // When Extract gives null for a key, the current id or reference id stays as it was.
      Id = data.Extract<string>("id") ?? Id;
      ReferenceId = data.Extract<string>("referenceId") ?? ReferenceId;
    }

    public virtual Dictionary<string, object> Serialize()
    {
      return new Dictionary<string, object> { ["id"] = Id, ["referenceId"] = ReferenceId };
    }
  }

  /// <summary>A data that can be chosen among others of its collection.</summary>
  public class DataSelectableObject : Data
  {
    public DataSelectableObject(string id, IReference reference) : base(id, reference) { }
    public DataSelectableObject(Dictionary<string, object> data) : base(data) { }
  }

  /// <summary>A data that holds one value, starting from its reference's value.</summary>
  public abstract class DataValue<T> : Data
  {
    public T Value { get; private set; }

    protected DataValue(string id, IReference reference) : base(id, reference)
    {
      // The reference's value is wrapped in a dictionary so that the same Extract that reads saves
      // turns it into T; a reference that is not a ReferenceValue puts null there.
      var start = new Dictionary<string, object> { ["value"] = (reference as ReferenceValue)?.Value };
      Value = start.Extract<T>("value");
    }

    protected DataValue(Dictionary<string, object> data) : base(data) { }

    public override string AmountString => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Set notifies even when the value is unchanged, so listeners hear every call.
    /// </summary>
    public void Set(T value)
    {
      Value = value;
      Send();
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      // Unlike the id, the value has no fallback: whatever Extract gives for "value" replaces the
      // start value.
      Value = data.Extract<T>("value");
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["value"] = Value;
      return data;
    }
  }

  public class DataResource : DataValue<double>
  {
    public DataResource(string id, IReference reference) : base(id, reference) { }
    public DataResource(Dictionary<string, object> data) : base(data) { }

    /// <summary>
    /// A negative amount spends: Value 10 with Increment(-3) gives 7 and one Send.
    /// </summary>
    public void Increment(double amount) => Set(Value + amount);
  }

  public class DataLong : DataValue<long>
  {
    public DataLong(string id, IReference reference) : base(id, reference) { }
    public DataLong(Dictionary<string, object> data) : base(data) { }

    public void Increment() => Set(Value + 1);
  }

  public class DataBool : DataValue<bool>
  {
    public DataBool(string id, IReference reference) : base(id, reference) { }
    public DataBool(Dictionary<string, object> data) : base(data) { }
  }

  public class DataString : DataValue<string>
  {
    public DataString(string id, IReference reference) : base(id, reference) { }
    public DataString(Dictionary<string, object> data) : base(data) { }
  }
}
