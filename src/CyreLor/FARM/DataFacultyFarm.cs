namespace CyreLor.FARM
{
    using System.Linq;

    /// <summary>What the farm windows read of the farm: its collections and its counts.</summary>
    public partial class DataFaculty
    {
        public DataPlants Plants
        {
            get
            {
                return this.Collection<DataPlants>();
            }
        }

        public DataSlotsFarm Slots
        {
            get
            {
                return this.Collection<DataSlotsFarm>();
            }
        }

        public DataQuestsFarm Quests
        {
            get
            {
                return this.Collection<DataQuestsFarm>();
            }
        }

        public DataBonusesFarm Bonuses
        {
            get
            {
                return this.Collection<DataBonusesFarm>();
            }
        }

        public DataLootBoxes LootBoxes
        {
            get
            {
                return this.Collection<DataLootBoxes>();
            }
        }

        /// <summary>The chain of ad rewards, a rewards counter.</summary>
        public DataRewardCounter Chain
        {
            get
            {
                return ExtensionsBase.GetData<DataRewardCounter>(ReferenceType.RewardsCounter, "rewards.counter.chain");
            }
        }

        /// <summary>The chain's next reward is there and its wait has passed.</summary>
        public bool ChainAdsRewardReady
        {
            get
            {
                return this.Chain.Counter < this.Chain.Reference.Rewards.Items.Count && this.Chain.Reference.Requirement.Left <= 0;
            }
        }

        /// <summary>A slot group is open once a bonus attached to it is bought.</summary>
        public int OpenedSlots
        {
            get
            {
                return this.Bonuses.Items.Cast<DataBonusFarm>().Where(bonus => bonus.Reference.SlotAttachment && bonus.Grade > 0).Select(bonus => bonus.Reference.SlotGroup).Distinct().Count();
            }
        }

        /// <summary>A plant is open once the player has its card, the resource of the plant's id.</summary>
        public int OpenedPlants
        {
            get
            {
                return this.Plants.Items.Count(plant => this.Resources.GetAmount(plant.Id) > 0);
            }
        }

        public double MarketCount
        {
            get
            {
                return this.Resources.GetAmount("resources.market");
            }
        }

        public double TotalSwipes
        {
            get
            {
                return this.Resources.GetAmount("resources.swipes");
            }
        }

        public void QuestsCheck(IPayer payer)
        {
            this.Quests.Check(payer);
        }

        private T Collection<T>() where T : DataCollection
        {
            return (T)this.collections.Find(collection => collection is T);
        }
    }
}
