/*
 * Tests the farm faculty's data and shop pieces, the menu item prefab and the loading screen. Each
 * test builds its world through Scene. Scene resets the engine host, adds the UI, localization,
 * coroutine, store and optional rank statics, loads the faculty profile from in-line references
 * and returns the farm's data. Tests then push state through messages (Say), direct data calls and
 * engine frames, and assert on resources, tutorial steps, popups and pages. Save-and-load checks
 * call Save and then Scene(reset: false), so PlayerPrefs survive the second reset.
 */
using System.Collections.Generic;
using CyreLor.FARM;
using CyreLor.UI;
using CyreLor.UI.FARM;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UTTools;
using Xunit;
using static CyreLor.Tests.Scene;

namespace CyreLor.Tests
{
  public class FacultyTests
  {
    // A faculty scene: UI, localization, store, rank and data statics over the farm's references.
    static DataFaculty Scene(bool reset = true, bool rank = true, bool privacy = true)
    {
      // With reset false, PlayerPrefs are kept, so this load reads back what an earlier Save
      // wrote.
      EngineHost.Reset(keepPlayerPrefs: !reset);
      Add<UIManager>(); Add<Localization>(); Add<Coroutines>(); Add<InAppManager>();
      // Two ranks, the second at 50 experience, while the resources below start experience at 60.
      if (rank) Add<RankSystem>(null, "ranks", new List<ReferenceRank> { new ReferenceRank { Level = 1 }, new ReferenceRank { Level = 2, Experience = 50 } });
      // All the references are loaded under the faculty's name. They hold five resources (gold
      // 100, gems 10), the privacy flag, one 4.99 purchase, the faculty itself and a two-step
      // tutorial whose steps count 1 and 50.
      Load(nameof(ProfileFaculty),
        Refs(ReferenceType.Resources, Value("resources.gold", 100d), Value("resources.gems", 10d), Value("resources.seeds", 0d),
          Value("resources.shopGold", 0d), Value("resources.experience", 60d)),
        Refs(ReferenceType.Bools, Value("bools.privacyPolicy", privacy)),
        Refs(ReferenceType.Purchases, new ReferencePurchase { Id = "purchase.gems", Name = "Gems", Icon = "icon_gems", BaseCost = 4.99 }),
        new ReferenceFaculty { Type = ReferenceType.Faculty },
        Refs(ReferenceType.Tutorials, new ReferenceTutorial { Id = "tutorial", Steps = new List<ReferenceTutorialStep>
        {
          new ReferenceTutorialStep { Id = "tutorial_0", Count = 1 }, new ReferenceTutorialStep { Id = "tutorial_1", Count = 50 },
        } }));
      // The farm data is read back by reference type after loading, and the tests keep this
      // instance.
      return ReferenceType.Farm.GetDatas<DataFaculty>();
    }

    [Fact]
    public void ProfileFacultyKeepsPurchasesAndFarmAcrossSaveAndLoad()
    {
      var farm = Scene();
      var profile = StaticType.Data.Instance<IDataManager>().Profile;
      // Assert.Same checks that the profile and the farm share the same data objects, not equal
      // copies.
      Assert.Same(farm, profile.GetDatas<DataFaculty>(ReferenceType.Farm));
      Assert.Same(farm.Purchases, profile.GetDatas<DataPurchases>(ReferenceType.Purchases));
      Assert.Same(farm.Tutorials, profile.GetDatas<DataTutorials>(ReferenceType.Tutorials));
      Assert.NotNull(profile.GetDatas<DataBools>(ReferenceType.Bools));
      // The store is paid first, so the Buy below counts the purchase; the reload then shows Count
      // 1.
      Store.StoreBilling.Pay("purchase.gems");
      ReferenceType.Purchases.GetData<DataPurchase>("purchase.gems").Buy();
      Say(Message.TutorialStepComplete, 0L);
      // Unsaved farm data: no rank subscription.
      StaticType.RankSystem.Reaction(Message.TutorialStepComplete, 1L);
      // Only the message moved the step from 0 to 1; the direct rank reaction left it there.
      Assert.Equal(1, farm.Tutorial.Step);
      Save();

      farm = Scene(reset: false);
      Assert.Equal(1, ReferenceType.Purchases.GetData<DataPurchase>("purchase.gems").Count);
      Assert.Equal(1, farm.Tutorial.Step);
      // After reloading, the same reaction now moves the tutorial from step 1 to 2.
      StaticType.RankSystem.Reaction(Message.TutorialStepComplete, 1L);
      Assert.Equal(2, farm.Tutorial.Step);
    }

    [Fact]
    public void TutorialStepCompleteMovesOnOnlyFromTheNamedStep()
    {
      var tutorial = Scene().Tutorial;
      // A completion naming step 1 while the tutorial is on step 0 is ignored.
      Say(Message.TutorialStepComplete, 1L);
      Assert.Equal("tutorial_0", tutorial.CurrentStep.Id);
      Say(Message.TutorialStepComplete, 0L);
      Assert.Equal(1, tutorial.Step);
      Assert.Equal(50, tutorial.CurrentStep.Count);
      Assert.Equal("tutorial_0", tutorial.PreviousStep.Id);
      // The tutorial has two steps, so on step 1 there is no next one.
      Assert.Null(tutorial.NextStep);
    }

    [Fact]
    public void ShopItemDataBuysEachKind()
    {
      Scene();
      var recorder = new Recorder();
      var payer = Res;
      var reward = new ReferenceRewardUniversal { ResourceId = "resources.seeds", Amount = 5 };
      var bonus = new DataBonusFarm("bonus", new ReferenceBonusFarm { Id = "pBonus.automation.0", Name = "Auto", Icon = "icon_auto",
        Grades = new List<ReferenceBonusGrade> { new ReferenceBonusGrade { Id = "g0", Price = Cost(150) } } });
      var grade = new ShopItemData(bonus, bonus.Reference.Grades[0]);
      // The grade's ID joins the bonus id and the grade id with an underscore.
      Assert.Equal("pBonus.automation.0_g0", grade.ID);
      // Price 150 against gold 100 is not enough.
      Assert.False(grade.EnoughMoney);
      Assert.False(grade.JustGotMoney);
      payer.Change("resources.gold", 100);
      // JustGotMoney reports the change to affordable only on its first read after gold reaches
      // 200.
      Assert.True(grade.JustGotMoney);
      Assert.False(grade.JustGotMoney);
      grade.Buy(payer);
      // Buying grade g0 raises the grade to 1, takes 150 of the 200 gold and adds 1 to shopGold.
      Assert.Equal((1, 50d, 1d), (bonus.Grade, payer.GetAmount("resources.gold"), payer.GetAmount("resources.shopGold")));
      Assert.Equal(PopupType.Purchase, recorder.Popups[0][0]);

      var action = new ShopItemData(new DataAction("a", new ReferenceGoods { Id = "pack", Name = "Pack", Icon = "icon_pack", Price = Cost(4, "gems"), Reward = reward }));
      Assert.Equal("action_pack", action.ID);
      // Without confirmation the action only opens the confirm page; the gems stay at 10.
      action.Buy(payer);
      Assert.Equal(Page.PurchaseConfirm, CurrentPage);
      Assert.Equal(10, payer.GetAmount("resources.gems"));
      action.Buy(payer, true);
      // Confirmed, it takes 4 gems (10 to 6) and grants the 5-seed reward.
      Assert.Equal((6d, 5d), (payer.GetAmount("resources.gems"), payer.GetAmount("resources.seeds")));

      var warp = new ShopItemData(new DataTimeWarp("w", new ReferenceGoods { Id = "warp", Name = "Warp", Icon = "icon_warp", Price = Cost(50), Reward = reward }));
      Assert.Equal("timeWarp_warp", warp.ID);
      warp.Buy(payer);
      // The warp costs 50 gold (50 to 0) and grants 5 more seeds (5 to 10), with no confirm step.
      Assert.Equal((0d, 10d), (payer.GetAmount("resources.gold"), payer.GetAmount("resources.seeds")));

      var data = ReferenceType.Purchases.GetData<DataPurchase>("purchase.gems");
      var purchase = new ShopItemData(data);
      // A real-money purchase takes its price from BaseCost and pays in resources.money.
      Assert.Equal(("purchase_purchase.gems", 4.99, "resources.money"), (purchase.ID, purchase.Price.Amount, purchase.Price.ResourceId));
      purchase.Buy(payer);
      // Buying through the payer leaves the count at 0, because the store was not paid here.
      Assert.Equal(0, data.Count);
      // Three popups were recorded in total across the four purchases.
      Assert.Equal(3, recorder.Popups.Count);
    }

    [Fact]
    public void ShopItemDataBuyWithoutTheMoneyCountsButKeepsTheItem()
    {
      Scene();
      var payer = Res;
      var bonus = new DataBonusFarm("bonus", new ReferenceBonusFarm { Id = "b",
        Grades = new List<ReferenceBonusGrade> { new ReferenceBonusGrade { Id = "g0", Price = Cost(500) } } });
      new ShopItemData(bonus, bonus.Reference.Grades[0]).Buy(payer);
      // At price 500 with 100 gold the grade and gold stay unchanged, yet shopGold still rises by
      // 1.
      Assert.Equal((0, 100d, 1d), (bonus.Grade, payer.GetAmount("resources.gold"), payer.GetAmount("resources.shopGold")));
    }

    [Fact]
    public void DataQuestFarmCollectsCountsAndSurvivesSaveAndLoad()
    {
      Scene();
      var payer = Res;
      var quest = new DataQuestFarm("quest", new ReferenceQuestResource { Id = "q", Reward = new ReferenceRewardUniversal { ResourceId = "resources.gems", Amount = 3 } });
      // A quest that is not completed collects nothing.
      Assert.False(quest.Collect(payer));
      quest.State = QuestState.Completed;
      quest.TargetAmount = 250;
      Assert.True(quest.Collect(payer));
      // Collecting adds the 3-gem reward to the starting 10, giving 13, and marks the quest
      // Collected, so a second Collect returns false.
      Assert.Equal((2L, 13d, QuestState.Collected), (quest.Completed, payer.GetAmount("resources.gems"), quest.State));
      Assert.False(quest.Collect(payer));

      // The quest is serialized and passed through Json before a new quest is built from it.
      var saved = Json(quest.Serialize());
      var loaded = new DataQuestFarm(saved);
      Assert.Equal((3L, 250d, QuestState.Collected, "quest"), (loaded.Completed, loaded.TargetAmount, loaded.State, loaded.Id));
    }

    [Fact]
    public void ItemMenuFacultySizesItselfAndOpensOnce()
    {
      EngineHost.Reset();
      var prefab = Prefab(UIItemType.ItemMenu).gameObject;
      var frame = new GameObject("frame", typeof(RectTransform));
      frame.transform.SetParent(prefab.transform);
      var view = prefab.AddComponent<UTView>();
      var item = prefab.AddComponent<ItemMenuFaculty>();
      // The item's view and frame fields are set as a prefab would hold them.
      Set(item, "view", view, "frame", (RectTransform)frame.transform);

      var created = UIItemType.ItemMenu.Create<ItemMenuFaculty>(new GameObject("list").transform, 3, new Vector2(200, 80));
      // Initialize replaces the index and size given to Create. The item and its frame child both
      // take 120 by 60.
      created.Initialize(4, new Vector2(120, 60));
      Assert.Equal(4, created.View.index);
      Assert.Equal(new Vector2(120, 60), created.rectTransform.sizeDelta);
      Assert.Equal(new Vector2(120, 60), ((RectTransform)created.transform.Find("frame")).sizeDelta);
      // The open animation plays once across Create and Initialize.
      Assert.Equal(1, created.View.GetSet(UIAnimationEvent.Open).played);
    }

    [Theory]
    [InlineData(false, Page.PrivacyPolicy)]
    [InlineData(true, Page.Shop)]
    public void LoadingScreenShowsProgressThenGoesOn(bool privacy, Page expected)
    {
      Scene(privacy: privacy);
      var bar = new GameObject("bar").AddComponent<Image>();
      var text = new GameObject("text").AddComponent<TextMeshProUGUI>();
      var window = Add<WindowLoadingScreenFaculty>(null, "progressBar", bar, "percentText", text, "viewProgress", new GameObject("view", typeof(RectTransform)).AddComponent<UTView>());
      Say(Message.SetStartPage, Page.Shop);
      for (int i = 0; i < 3; i++) EngineHost.Frame(0.5f);
      // Three 0.5 s frames give 1.5 s and a fill of 0.75, so here the bar fills over 2 s.
      Assert.Equal((0.75f, "Loading 75%"), (bar.fillAmount, text.text));
      EngineHost.Frame(0.5f);
      // Once the bar is full the window hides. With privacy accepted the page passes through Base;
      // otherwise it goes to the privacy policy.
      Assert.Equal(privacy ? Page.Base : expected, CurrentPage);
      Assert.False(window.gameObject.activeSelf);
      EngineHost.Frame(0.5f);
      // With privacy accepted, one more frame reaches the start page set by SetStartPage.
      Assert.Equal(expected, CurrentPage);
      Assert.Empty(EngineHost.Errors);
    }
  }
}
