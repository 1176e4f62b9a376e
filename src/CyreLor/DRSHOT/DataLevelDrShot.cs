/*
 * Level data type that adds no state of its own: its constructors and both serialization overrides
 * only hand over to Data, so its stored dictionary is exactly the base one.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CyreLor.DRSHOT
{
    public class DataLevelDrShot : Data
    {
        public DataLevelDrShot(string id, IReference reference) : base(id, reference) { }
        public DataLevelDrShot(Dictionary<string, object> data) : base(data) { }

        /// <summary>
        /// Only forwards to the base method, so no extra keys are read here.
        /// </summary>
        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
        }

        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }
    }
}
