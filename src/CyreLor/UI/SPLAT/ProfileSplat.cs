using System.Collections.Generic;

namespace CyreLor.UI.SPLAT
{
    /// <summary>The splat game's profile: the shared collections, purchases and levels.</summary>
    public class ProfileSplat : ProfileGame
    {
        public ProfileSplat() : base(new Dictionary<string, DataCollection> { ["purchases"] = new DataPurchases(), ["levels"] = new DataLevels() }) { }
    }
}
