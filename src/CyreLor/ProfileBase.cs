using System.Collections.Generic;

namespace CyreLor
{
  /// <summary>
  /// The player's saved state: the collections every game shares; each game's profile adds its own.
  /// </summary>
  public class ProfileBase
  {
    private readonly DataResources resources = new DataResources();
    private readonly DataLongs longs = new DataLongs();
    private readonly DataBools bools = new DataBools();
    private readonly DataStrings strings = new DataStrings();
    private readonly DataRewardsCounter rewardsCounter = new DataRewardsCounter();

    protected virtual List<DataCollection> GetCollections()
    {
      return new List<DataCollection> { resources, longs, bools, strings, rewardsCounter };
    }

    public virtual void Deserealize(Dictionary<string, object> data)
    {
      resources.Load("resources", data);
      longs.Load("longs", data);
      bools.Load("bools", data);
      strings.Load("strings", data);
      rewardsCounter.Load("rewardsCounter", data);
    }

    public virtual Dictionary<string, object> Serialize()
    {
      return new Dictionary<string, object>
      {
        ["resources"] = resources.Serialize(),
        ["longs"] = longs.Serialize(),
        ["bools"] = bools.Serialize(),
        ["strings"] = strings.Serialize(),
        ["rewardsCounter"] = rewardsCounter.Serialize(),
      };
    }

    /// <summary>The collection of the type, or null when it is not a T.</summary>
    public virtual T GetDatas<T>(ReferenceType type) where T : class
    {
      return GetCollections().Find(collection => collection.Type == type) as T;
    }

    /// <summary>Called once all collections are read: each tells its listeners.</summary>
    protected virtual void Loaded()
    {
      foreach (var collection in GetCollections()) collection.Send();
    }
  }
}
