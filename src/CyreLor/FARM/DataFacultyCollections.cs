namespace CyreLor.FARM
{
    using System.Collections.Generic;

    /// <summary>
    /// The farm's own collections: the profile serves them by their type, and they are saved inside
    /// the farm's data, each under its type's name.
    /// </summary>
    public partial class DataFaculty
    {
        private readonly List<DataCollection> collections = new List<DataCollection>
        {
            new DataTutorials(), new DataPlants(), new DataSlotsFarm(), new DataQuestsFarm(),
            new DataBonusesFarm(), new DataLootBoxes(), new DataSilos(), new DataTimeBonuses()
        };

        public List<DataCollection> Collections
        {
            get
            {
                return this.collections;
            }
        }

        private static string Key(DataCollection collection)
        {
            return collection.Type.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Loads each collection from the saved farm data (none: from the references) and gives
        /// back the rest.
        /// </summary>
        private Dictionary<string, object> LoadCollections(Dictionary<string, object> saved)
        {
            Dictionary<string, object> rest = saved == null ? null : new Dictionary<string, object>(saved);
            foreach (DataCollection collection in this.collections)
            {
                collection.Load(Key(collection), saved);
                if (rest != null)
                {
                    rest.Remove(Key(collection));
                }
            }
            return rest;
        }

        private Dictionary<string, object> SaveCollections(Dictionary<string, object> data)
        {
            foreach (DataCollection collection in this.collections)
            {
                data[Key(collection)] = collection.Serialize();
            }
            return data;
        }
    }

    /// <summary>The farm's configuration: the references of its own datas.</summary>
    public class ReferenceFaculty : ReferenceCollection
    {
    }
}
