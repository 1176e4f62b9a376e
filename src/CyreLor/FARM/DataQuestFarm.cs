/*
 * Extends a quest record with a count of collections and a target amount, and stores both in the
 * base class's serialization dictionary under the keys "completed" and "targetAmount".
 */
using System.Collections.Generic;

namespace CyreLor.FARM
{
    public class DataQuestFarm : DataQuest
    {
        private long completed;

        public long Completed => this.completed;
        public double TargetAmount { get; set; }
        /// <summary>
        /// An explicit cast, so a reference of any other type throws InvalidCastException here.
        /// </summary>
        public new ReferenceQuestResource Reference => (ReferenceQuestResource) base.Reference;

        public DataQuestFarm(string id, IReference reference) : base(id, reference)
        {
        }

        public DataQuestFarm(Dictionary<string, object> data) : base(data)
        {
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dictionary = base.Serialize();
            dictionary["completed"] = this.completed;
            dictionary["targetAmount"] = this.TargetAmount;
            return dictionary;
        }

        public override bool Collect(IPayer payer)
        {
            // The counter rises before the base call runs, so every call is counted, even one
            // where base.Collect returns false.
            ++this.completed;
            return base.Collect(payer);
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            this.completed = data.Extract<long>("completed");
            this.TargetAmount = data.Extract<double>("targetAmount");
        }
    }
}
