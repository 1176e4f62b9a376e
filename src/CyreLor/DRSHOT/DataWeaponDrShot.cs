/*
 * Weapon record that extends the selectable-object data with a shot count and an upgrade level.
 * Upgrade and IncrementShots change these and then call Send, while Serialize and Deserealize
 * round-trip them through the "shots" and "level" keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CyreLor.DRSHOT
{

    public class DataWeaponDrShot : DataSelectableObject
    {
        /// <summary>
        /// Private setters mean only the methods below change these values.
        /// </summary>
        public long Shots { get; private set; }
        public long Level { get; private set; }
        /// <summary>
        /// The cast throws InvalidCastException if the base reference is of another type.
        /// </summary>
        public new ReferenceWeaponDrShot Reference {
            get {
                return (ReferenceWeaponDrShot) base.Reference;
            }
        }

        public void Upgrade()
        {
            Level += 1;
            // Send comes after the increment, so it sees the new level.
            Send();
        }

        /// <summary>
        /// The int is widened to long; a negative argument lowers the count.
        /// </summary>
        public void IncrementShots(int shots)
        {
            Shots += shots;
            Send();
        }

        public DataWeaponDrShot(string id, IReference reference) : base(id, reference) { }

        public DataWeaponDrShot(Dictionary<string, object> data) : base(data) { }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            // Loads the base fields first, then these two keys.
            Shots = data.Extract<long>("shots");
            Level = data.Extract<long>("level");
        }

        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            // These are the same keys Deserealize reads, so rename both together.
            data["shots"] = Shots;
            data["level"] = Level;
            return data;
        }
    }
}
