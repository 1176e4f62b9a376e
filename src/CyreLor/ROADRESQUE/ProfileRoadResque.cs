/*
 * Extends the base profile with a level collection: the collection joins the profile's collection
 * list, is loaded from and saved under the "levels" key, and is returned for Scenes requests.
 */
using CyreLor;
using System.Collections.Generic;

namespace CyreLor.ROADRESQUE
{
  public class ProfileRoadResque : ProfileBase
  {
    private DataLevels levels = new DataLevels();

    protected override List<DataCollection> GetCollections()
    {
      var result = base.GetCollections();
      result.Add(levels);
      return result;
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      levels.Load("levels", data);
      // Loaded runs only after the levels have been read, so it sees the level data.
      Loaded();
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["levels"] = levels.Serialize();
      return data;
    }

    public override T GetDatas<T>(ReferenceType type)
    {
      // The as cast returns null when T is not compatible with DataLevels.
      if (type == ReferenceType.Scenes) return levels as T;
      return base.GetDatas<T>(type);
    }

  }
}
