/*
 * Extends the base profile with a purchases collection and the farm faculty. It adds both to the
 * collection list, loads and saves them under the "purchases" and "farm" keys, and returns them
 * from GetDatas.
 */
namespace CyreLor.FARM
{
    using System.Collections.Generic;

    public class ProfileFaculty : ProfileBase
    {
        private DataPurchases purchases = new DataPurchases();
        private DataFaculty faculty = new DataFaculty();

        protected override List<DataCollection> GetCollections()
        {
            List<DataCollection> collections = base.GetCollections();
            collections.Add(this.purchases);
            collections.Add(this.faculty);
            // The faculty's own sub-collections are listed as well, so anything that walks this
            // list reaches them too.
            collections.AddRange(this.faculty.Collections);

            return collections;
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);

            this.purchases.Load("purchases", data);
            // Deserealize and Serialize must use the same keys, or saved data would not load back.
            this.faculty.Load("farm", data);

            this.Loaded();
        }

        public override T GetDatas<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Purchases:
                    // The as cast yields null when T does not match the stored type.
                    return this.purchases as T;
                case ReferenceType.Farm:
                    return this.faculty as T;
                default:
                    return base.GetDatas<T>(type);
            }
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> serialized = base.Serialize();
            serialized["purchases"] = this.purchases.Serialize();
            serialized["farm"] = this.faculty.Serialize();

            return serialized;
        }

        protected override void Loaded()
        {
            base.Loaded();
        }
    }
}
