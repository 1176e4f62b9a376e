using System;
using CyreLor.FARM;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
  /// <summary>
  /// A place of the quest list: the active quest at its number, its progress, and the button that
  /// collects it once completed; an empty place hides.
  /// </summary>
  public class ItemQuest : UIBase, IUIItem
  {
    [SerializeField] private TextMeshProUGUI description;
    [SerializeField] private TextMeshProUGUI progress;
    [SerializeField] private Button btnCollect;

    private DataQuestFarm quest;

    public event Action OnQuestCollected;
    public int ID { get; set; }
    public UIItemType ItemType => UIItemType.ItemQuest;

    private void Awake()
    {
      btnCollect.onClick.AddListener(Collect);
    }

    /// <summary>
    /// Takes the place's number and, when known, its quest; otherwise the active quest at that
    /// number. Called again with no parameters, it keeps its number.
    /// </summary>
    public void Initialize(params object[] parameters)
    {
      var quests = ReferenceType.Quests.GetDatas<DataQuestsFarm>();
      if (parameters.Length > 0) ID = parameters.Int(0);
      if (quest != null) quest.OnChangedItem -= Show;
      quest = parameters.Get<DataQuestFarm>(0) ?? quests.GetItem<DataQuestFarm>(quests.ActiveItems[ID]);
      gameObject.SetActive(quest != null);
      if (quest == null) return;
      quest.OnChangedItem += Show;
      Show();
    }

    private void Show()
    {
      double amount = quest.Reference.Amount;
      // An active quest has its target once the quests are checked; until then nothing is done.
      double done = quest.State != QuestState.Active ? amount : quest.TargetAmount <= 0 ? 0 : Math.Max(0, amount - (quest.TargetAmount - Payer.GetAmount(quest.Reference.ResourceId)));
      description.SetText(string.Format(quest.Reference.Name.Translate(), amount.ToFormatNumberFarm(3)));
      progress.SetText(Math.Min(done, amount).ToFormatNumberFarm(3) + "/" + amount.ToFormatNumberFarm(3));
      btnCollect.interactable = quest.State == QuestState.Completed;
    }

    /// <summary>A collected quest's place goes on to the next active quest.</summary>
    private void Collect()
    {
      if (!quest.Collect(Payer)) return;
      OnQuestCollected?.Invoke();
      Initialize(ID);
    }

    public void DestroySelf() => Destroy(gameObject);
  }
}
