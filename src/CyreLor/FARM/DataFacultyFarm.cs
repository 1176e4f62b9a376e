using System.Linq;

namespace CyreLor.FARM
{
  /// <summary>What the farm windows read of the farm: its collections and its counts.</summary>
  public partial class DataFaculty
  {
    public DataPlants Plants => Collection<DataPlants>();
    public DataSlotsFarm Slots => Collection<DataSlotsFarm>();
    public DataQuestsFarm Quests => Collection<DataQuestsFarm>();
    public DataBonusesFarm Bonuses => Collection<DataBonusesFarm>();
    public DataLootBoxes LootBoxes => Collection<DataLootBoxes>();

    /// <summary>The chain of ad rewards, a rewards counter.</summary>
    public DataRewardCounter Chain => ReferenceType.RewardsCounter.GetData<DataRewardCounter>("rewards.counter.chain");

    /// <summary>The chain's next reward is there and its wait has passed.</summary>
    public bool ChainAdsRewardReady => Chain.Counter < Chain.Reference.Rewards.Items.Count && Chain.Reference.Requirement.Left <= 0;

    /// <summary>A slot group is open once a bonus attached to it is bought.</summary>
    public int OpenedSlots => Bonuses.Items.Cast<DataBonusFarm>().Where(bonus => bonus.Reference.SlotAttachment && bonus.Grade > 0).Select(bonus => bonus.Reference.SlotGroup).Distinct().Count();

    /// <summary>A plant is open once the player has its card, the resource of the plant's id.</summary>
    public int OpenedPlants => Plants.Items.Count(plant => Resources.GetAmount(plant.Id) > 0);

    public double MarketCount => Resources.GetAmount("resources.market");
    public double TotalSwipes => Resources.GetAmount("resources.swipes");

    public void QuestsCheck(IPayer payer) => Quests.Check(payer);

    private T Collection<T>() where T : DataCollection => (T)collections.Find(collection => collection is T);
  }
}
