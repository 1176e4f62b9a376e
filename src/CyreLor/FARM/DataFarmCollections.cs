using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyreLor.FARM
{
  /// <summary>The plants and the colours of their rarities, from common up.</summary>
  [Serializable]
  public class ReferencePlants : ReferenceCollection
  {
    public List<Color> plantRaritiesColors = new List<Color>();
  }

  public class DataPlants : DataCollection<DataPlant>
  {
    protected override ReferenceType ReferenceType => ReferenceType.Plants;
    public new ReferencePlants Reference => (ReferencePlants)base.Reference;
  }

  /// <summary>The farm's slots; their income is multiplied by IncomeMultiplier, which is not saved.</summary>
  public class DataSlotsFarm : DataCollection<DataSlotFarm>
  {
    protected override ReferenceType ReferenceType => ReferenceType.Slots;

    public double IncomeMultiplier { get; private set; } = 1;

    /// <summary>Multiplies the slots' income until the game starts again.</summary>
    public void MultiplyCurrentIncomeTemporarily(double factor)
    {
      IncomeMultiplier *= factor;
      Send();
    }
  }

  public class DataBonusesFarm : DataCollection<DataBonusFarm>
  {
    protected override ReferenceType ReferenceType => ReferenceType.Bonuses;
  }

  /// <summary>
  /// The quests; up to ActiveCount of them are in play at once, each in its place until collected, when
  /// the next quest not yet in play takes the place (an empty id when there is none left).
  /// </summary>
  public class DataQuestsFarm : DataCollection<DataQuestFarm>
  {
    public const int ActiveCount = 3;
    private readonly List<string> activeItems = new List<string>();

    protected override ReferenceType ReferenceType => ReferenceType.Quests;

    public List<string> ActiveItems
    {
      get
      {
        for (int i = 0; i < activeItems.Count; i++)
          if (GetItem<DataQuestFarm>(activeItems[i])?.State == QuestState.Collected)
            activeItems[i] = Next() ?? "";
        while (activeItems.Count < ActiveCount && Next() is string id) activeItems.Add(id);
        return activeItems;
      }
    }

    private string Next() => Items.Cast<DataQuestFarm>().FirstOrDefault(quest => quest.State != QuestState.Collected && !activeItems.Contains(quest.Id))?.Id;

    /// <summary>
    /// An active quest aims at the payer's amount of its resource when first checked in play plus the quest's
    /// amount; reaching it completes the quest, which the UI hears of.
    /// </summary>
    public void Check(IPayer payer)
    {
      foreach (var id in ActiveItems)
      {
        var quest = GetItem<DataQuestFarm>(id);
        if (quest == null || quest.State != QuestState.Active) continue;
        double amount = payer.GetAmount(quest.Reference.ResourceId);
        if (quest.TargetAmount <= 0) quest.TargetAmount = amount + quest.Reference.Amount;
        if (amount < quest.TargetAmount) continue;
        quest.State = QuestState.Completed;
        StaticType.UI.Reaction(Message.QuestStateChanged, quest);
      }
    }
  }

  public class DataLootBoxes : DataCollection
  {
    protected override ReferenceType ReferenceType => ReferenceType.LootBoxes;

    /// <summary>The boxes the player holds, of all kinds.</summary>
    public int Owned => (int)Items.Sum(box => ReferenceType.Resources.GetDatas<DataResources>()?.GetAmount(box.ReferenceId) ?? 0);
  }
}
