/*
 * Gives the farm's faculty data object lazy, cached access to its related collections (tutorials,
 * purchases, resources and gold) and to the rank system, and handles its loading, saving and
 * messages. Each accessor looks up its target through ExtensionsBase on first read and keeps it,
 * so later reads return the same instance. Init runs LoadCollections with no data and subscribes
 * to UI and DailyBonus messages. Extract runs LoadCollections on the loaded data, passes the
 * result to the base extraction, and then subscribes to rank messages. Serialize lets
 * SaveCollections wrap the base output, and Reaction sends tutorial step completions to the first
 * tutorial.
 */
namespace CyreLor.FARM
{
    using System.Collections.Generic;

    public partial class DataFaculty : DataCollection, ISubscriber
    {
        /// <summary>
        /// These caches are filled on first read by the matching properties below; null means the
        /// value has not been looked up yet.
        /// </summary>
        private DataTutorials tutorials;
        private DataTutorial tutorial;
        private DataPurchases purchases;
        private DataResources resources;
        private DataResource gold;
        private IRankSystem rank;

        public new ReferenceFaculty Reference
        {
            get
            {
                return (ReferenceFaculty)base.Reference;
            }
        }

        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Faculty;
            }
        }

        public DataTutorials Tutorials
        {
            get
            {
                if (this.tutorials == null)
                {
                    this.tutorials = ExtensionsBase.GetDatas<DataTutorials>(ReferenceType.Tutorials);
                }
                return this.tutorials;
            }
        }

        public DataTutorial Tutorial
        {
            get
            {
                if (this.tutorial == null)
                {
                    // The faculty works with a single tutorial: the first item of the tutorials
                    // collection, cast to DataTutorial.
                    this.tutorial = (DataTutorial)this.Tutorials.Items[0];
                }
                return this.tutorial;
            }
        }

        public DataPurchases Purchases
        {
            get
            {
                if (this.purchases == null)
                {
                    this.purchases = ExtensionsBase.GetDatas<DataPurchases>(ReferenceType.Purchases);
                }
                return this.purchases;
            }
        }

        public DataResources Resources
        {
            get
            {
                if (this.resources == null)
                {
                    this.resources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);
                }
                return this.resources;
            }
        }

        public DataResource Gold
        {
            get
            {
                if (this.gold == null)
                {
                    // Gold is fetched directly by its resource id rather than through the
                    // Resources collection.
                    this.gold = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gold");
                }
                return this.gold;
            }
        }

        public IRankSystem Rank
        {
            get
            {
                if (this.rank == null)
                {
                    this.rank = ExtensionsBase.Instance<IRankSystem>(StaticType.RankSystem);
                }
                return this.rank;
            }
        }

        public string Description
        {
            get
            {
                return "";
            }
            set
            {

            }
        }

        protected override void Init()
        {
            base.Init();
            this.LoadCollections(null);

            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            ExtensionsBase.AddSubscriber(StaticType.DailyBonus, this);
        }

        protected override void Extract(Dictionary<string, object> fullData)
        {
            // The base extraction reads the dictionary returned by LoadCollections, not fullData
            // itself.
            base.Extract(this.LoadCollections(fullData));

            ExtensionsBase.AddSubscriber(StaticType.RankSystem, this);
        }

        public override Dictionary<string, object> Serialize()
        {
            return this.SaveCollections(base.Serialize());
        }

        public void Reaction(Message message, params object[] parameters)
        {
            // Parameter 0 is read as a long and passed to Complete as the finished step; all other
            // messages are ignored.
            if (message == Message.TutorialStepComplete)
            {
                this.Tutorial.Complete(parameters.Get<long>(0));
            }
        }
    }
}
