/*
 * Unit data type with no fields of its own; the constructors and the serialization overrides all
 * delegate to Data, so it reads and writes only base keys.
 */
using System.Collections.Generic;

namespace CyreLor.DRSHOT
{
    public class DataUnitDrShot : Data
    {
        public DataUnitDrShot(string id, IReference reference) : base(id, reference) { }
        public DataUnitDrShot(Dictionary<string, object> data) : base(data) { }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
        }

        /// <summary>
        /// Returns the base dictionary unchanged.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }
    }
}
