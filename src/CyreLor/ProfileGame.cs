/*
 * Extends the shared profile with a game's own collections, keyed by save name. These join the
 * shared collections in GetCollections and are loaded and saved under their keys.
 */
using System.Collections.Generic;

namespace CyreLor
{
  /// <summary>A game's profile: the shared collections and the game's own, each saved under its key.</summary>
  public abstract class ProfileGame : ProfileBase
  {
    private readonly Dictionary<string, DataCollection> own;

    protected ProfileGame(Dictionary<string, DataCollection> own)
    {
      this.own = own;
    }

    protected override List<DataCollection> GetCollections()
    {
      var collections = base.GetCollections();
      collections.AddRange(own.Values);
      return collections;
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      foreach (var pair in own) pair.Value.Load(pair.Key, data);
      // Runs only after the shared and the game's own collections are all read, so no listener
      // sees a half-loaded profile.
      Loaded();
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      foreach (var pair in own) data[pair.Key] = pair.Value.Serialize();
      return data;
    }
  }
}
