/*
 * Tests the farm's windows, each built from the same data scene. Scene resets the host, optionally
 * writes a saved tutorial step to PlayerPrefs, adds the statics and six ranks, and loads
 * resources, tutorials, plants, slots, bonuses, quests, loot boxes, silos and time bonuses.
 * Window<T> builds a window while inactive through Make, which gives every private serialized
 * component or GameObject field a child object. It then applies setup, activates the window and
 * runs one frame. Item fills a UI item prefab the same way, so windows can spawn rows. Tests drive
 * the windows with Request, Say, button clicks, Run and resource changes, then assert on texts,
 * activity, pages and recorded messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CyreLor.FARM;
using CyreLor.UI;
using CyreLor.UI.FARM;
using Store;
using UnityEngine;
using UnityEngine.UI;
using UTTools;
using Xunit;
using static UnityEngine.EngineHost;
using RT = CyreLor.ReferenceType;
using TMP = TMPro.TextMeshProUGUI;
using static CyreLor.Tests.Scene;

namespace CyreLor.Tests;

public class FarmWindowsTests
{
  /// <summary>
  /// Scene creates a new recorder each time, so it holds only what followed the latest scene.
  /// </summary>
  Recorder heard;
  DataFaculty farm;

  /// <summary>
  /// Resource ids are shortened here: Add("gold", 10) changes resources.gold by 10.
  /// </summary>
  static void Add(string resource, double amount) => Res.Change("resources." + resource, amount);
  static T Field<T>(object owner, string name) => GetField<T>(owner, name);
  static string Text(object owner, string name) => Field<TMP>(owner, name).text;
  static Button Button(object owner, string name) => Field<Button>(owner, name);
  /// <summary>
  /// Sets the window's pages field to a single page.
  /// </summary>
  static (string, object) On(Page page) => ("pages", new[] { page });
  static readonly (string, object) Permanent = ("permanent", true);
  /// <summary>
  /// Rows are unparented objects, each with a RectTransform and one T.
  /// </summary>
  static List<T> Rows<T>(int count) where T : Component => Enumerable.Range(0, count).Select(i => new GameObject("row", typeof(RectTransform)).AddComponent<T>()).ToList();
  static ReferenceRewardUniversal Reward(string id, double amount) => new() { ResourceId = "resources." + id, Amount = amount };
  /// <summary>
  /// Each bonus has one grade priced Cost(10).
  /// </summary>
  static ReferenceBonusFarm Bonus(string id, bool slot, int group = 0) => new() { Id = id, SlotAttachment = slot, SlotGroup = group, Grades = { new() { Price = Cost(10) } } };
  /// <summary>
  /// The period becomes the id suffix. The silo test shows periods 60 and 90 as 1h and 1h 30min,
  /// and a Delta of 30 as +30min.
  /// </summary>
  static ReferenceSilo Silo(int period, bool levelUp, double price) => new() { Id = "silo" + period, Period = period, Delta = 30, LevelUp = levelUp, Price = Cost(price) };
  /// <summary>
  /// The two weights sum to 100, so they read directly as percents: 70 gives 70% and 30%.
  /// </summary>
  static ReferenceLootBox Box(string id, double weight) => new() { Id = id, Rewards = Refs(RT.None, new ReferenceRewardWeight { Weight = weight }, new ReferenceRewardWeight { Weight = 100 - weight }) };

  // The farm scene: UI, localization, coroutines, rank and data statics over the farm's references;
  // a tutorial step past 0 comes from a save.
  void Scene(long step = 0, bool keep = false)
  {
    Reset(keepPlayerPrefs: keep);
    // The save string is written after the reset, so the loaded tutorial starts on this step even
    // when keep is false.
    if (step > 0) PlayerPrefs.SetString(DataManager.SaveKey, "{'farm':{'tutorials':{'tutorial':{'step':" + step + "}}}}");
    var statics = new GameObject("statics", typeof(UIManager), typeof(Localization), typeof(Coroutines), typeof(InAppManager));
    // Level i needs i*10-10 experience (0, 10, 20, ...), so 30 experience reaches rank 4.
    SetField(statics.AddComponent<RankSystem>(), "ranks", Enumerable.Range(1, 6).Select(i => new ReferenceRank { Level = i, Experience = i * 10 - 10 }));
    heard = new Recorder();
    // There are seven counted steps followed by 11 steps with count 0, 18 in all. The first is
    // "stuff_level" and the rest share the format "step{0}".
    var steps = new double[] { 1, 100, 0, 5, 0, 200, 2 }.Concat(new double[11]).Select((count, i) => new ReferenceTutorialStep { Id = i == 0 ? "stuff_level" : "step{0}", Count = count });
    // Every resource starts at 0. The daily counter's requirement runs on resources.daily with an
    // 86400 s period. The four quests ask for 1 to 4 market sales, and the sun and rainbow bonuses
    // last 2 s and 600 s.
    Load(nameof(ProfileFaculty),
      Refs(RT.Resources, "gold gems experience market swipes time daily lootBox plant".Split(' ').Select(name => Value("resources." + name, 0d)).ToArray()),
      Refs(RT.Longs, Value("longs.rainbow", 0L)),
      Refs(RT.Bools, Value("bools.rateUs", false)),
      Refs(RT.Purchases, new ReferencePurchase { Id = Restored }),
      Refs(RT.RewardsCounter, new ReferenceRewardCounter { Id = "rewards.counter.chain", Rewards = Refs(RT.None, Reward("gems", 1)) },
        new ReferenceRewardCounter { Id = "rewards.counter.daily", Rewards = Refs(RT.None, Reward("gold", 50), Reward("lootBox", 2)), Requirement = new() { ResourceId = "resources.daily", Period = 86400 } }),
      Refs(RT.Tutorials, new ReferenceTutorial { Id = "tutorial", Steps = steps.ToList() }),
      new ReferencePlants { Type = RT.Plants, Items = { new ReferencePlant { Id = "resources.plant" } }, plantRaritiesColors = { Color.white, Color.black } },
      Refs(RT.Slots, new ReferenceSlotFarm { Id = "slot.0", PlantId = "resources.plant" }),
      Refs(RT.Bonuses, Bonus("pBonus.slot.0", true), Bonus("pBonus.slot.1", true, 1), Bonus("pBonus.automation.0", false)),
      Refs(RT.Quests, Enumerable.Range(1, 4).Select(i => new ReferenceQuestResource { Id = "quest" + i, Name = "Sell {0}", ResourceId = "resources.market", Amount = i, Reward = Reward("gems", 5) }).ToArray()),
      Refs(RT.LootBoxes, Box("resources.lootBox", 70), Box("resources.golden", 90)),
      new ReferenceSilos { Type = RT.Silos, Items = { Silo(60, false, 0), Silo(90, false, 100), Silo(120, true, 200) } },
      Refs(RT.TimeBonuses, new ReferenceTimeBonus { Id = "timeBonuses.sun", Duration = 2 }, new ReferenceTimeBonus { Id = "timeBonuses.rainbow", Duration = 600 }));
    farm = RT.Farm.GetDatas<DataFaculty>();
  }

  // A behaviour with a child object for each component or object field it serializes, as a prefab holds.
  static T Make<T>(GameObject go, params (string field, object value)[] fields) where T : MonoBehaviour
  {
    var component = go.AddComponent<T>();
    // The walk goes up to MonoBehaviour with DeclaredOnly, so each class's private fields are seen
    // exactly once; public fields are not filled.
    for (var type = typeof(T); type != typeof(MonoBehaviour); type = type.BaseType)
      foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
      {
        if (!f.IsDefined(typeof(SerializeField)) || !typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(GameObject)) continue;
        var child = new GameObject(f.Name, typeof(RectTransform));
        child.transform.SetParent(go.transform, false);
        // The child is made with a RectTransform, so RectTransform fields take its transform and
        // other component types are added.
        f.SetValue(component, f.FieldType == typeof(GameObject) ? child : f.FieldType == typeof(RectTransform) ? child.transform : child.AddComponent(f.FieldType));
      }
    // Explicit values are set last, so they replace the generated children.
    foreach (var (field, value) in fields) SetField(component, field, value);
    return component;
  }

  static T Window<T>(Action<T> setup, params (string, object)[] fields) where T : Window
  {
    var go = new GameObject(typeof(T).Name, typeof(RectTransform));
    // Activation comes after the fields and the setup are in place, so the window's enable-time
    // code sees them.
    go.SetActive(false);
    var window = Make<T>(go, fields);
    setup?.Invoke(window);
    go.SetActive(true);
    Frame();
    return window;
  }

  static void Item<T>(UIItemType type) where T : MonoBehaviour
  {
    // Windows that spawn this item type get a prefab whose serialized fields are filled.
    Make<T>(Prefab(type).gameObject);
  }

  [Fact]
  public void WindowFarmShowsForItsPagesAndAPermanentOneIgnoresSetPage()
  {
    Scene();
    var window = Window<WindowFarm>(null, On(Page.Shop), ("defaultPageOnClose", Page.Settings));
    var permanent = Window<WindowFarm>(null, On(Page.Shop), Permanent);
    Request(Page.Plant);
    Assert.False(window.gameObject.activeSelf);
    // The permanent window stays active on a page outside its list.
    Assert.True(permanent.gameObject.activeSelf);
    Request(Page.Shop, Page.Quests);
    Assert.True(window.gameObject.activeSelf);
    window.Close();
    // Closing returns to the page passed with the request.
    Assert.Equal(Page.Quests, CurrentPage);
    Request(Page.Shop, Page.Base);
    window.Close();
    // With Base as the return page, closing falls back to defaultPageOnClose.
    Assert.Equal(Page.Settings, CurrentPage);
  }

  [Fact]
  public void WindowTutorialShowsEachStepAndCompletesItWhenItsConditionHolds()
  {
    Scene();
    var tutorial = Window<WindowTutorial>(null, Permanent);
    Run(2.1f);
    // Step 0 ("stuff_level") shows as Level 1.
    Assert.Equal("Level 1", Text(tutorial, "text"));
    // Ten gold matches the slot bonus's Cost(10).
    Add("gold", 10);
    farm.Bonuses.GetItem<DataBonusFarm>("pBonus.slot.0").Buy(Res); // a slot opened
    Run(1.7f);
    Assert.Equal("step100", Text(tutorial, "text"));
    Add("gold", 150);
    Run(1.7f);
    Request(Page.Plant);
    ((DataSlotFarm)farm.Slots.Items[0]).AddSeeds(5);
    Request(Page.Base);
    Run(1.7f);
    Add("gold", 50);
    Run(1.7f);
    // At step 6 the step 5 count of 200 is met by the 200 gold added so far.
    Assert.Equal(6, farm.Tutorial.Step);
    Add("gold", -100); // below step 5's 200: step 6 goes back and waits to be shown again
    Run(0.3f);
    farm.Bonuses.GetItem<DataBonusFarm>("pBonus.slot.1").Buy(Res);
    Run(0.3f);
    Assert.Equal(6, farm.Tutorial.Step);
    Run(1.5f);
    Assert.Equal(7, farm.Tutorial.Step);

    // The tutorial loads on step 16, which completes when all slots are harvested.
    Scene(16);
    Window<WindowTutorial>(null, Permanent);
    Say(Message.AllSlotsHarvested);
    Assert.Equal(17, farm.Tutorial.Step);
  }

  [Fact]
  public void WindowTopRightShowsButtonsAsTheTutorialPassesAndPopsBadgesOnce()
  {
    Scene(7);
    var top = Window<WindowTopRight>(w =>
    {
      foreach (var name in new[] { "Shop", "Crops", "Daily", "Quests", "Chain", "Settings" })
        SetField(w, "btn" + name + "View", Button(w, "btn" + name).gameObject.AddComponent<UTView>());
      new GameObject("count", typeof(RectTransform), typeof(TMP)).transform.SetParent(Field<Image>(w, "cropsNotification").transform, false);
    }, Permanent);
    bool Shown(string name) => Button(top, "btn" + name).gameObject.activeSelf;
    int Played(string badge, UIAnimationEvent e = UIAnimationEvent.Enable) => Field<UTView>(top, "btn" + badge + "Notification").GetSet(e).played;
    // The chain badge has played once already.
    Assert.Equal(1, Played("Chain")); // the chain's reward waits from the start
    Assert.False(Shown("Shop") || Shown("Quests"));
    // Completing steps 7, 10 and 12 unlocks the hidden buttons once 1.9 s have run.
    foreach (long step in new long[] { 7, 10, 12 }) Say(Message.TutorialStepComplete, step);
    Run(1.9f);
    Assert.True(Shown("Shop") && Shown("Crops") && Shown("Daily") && Shown("Quests") && Shown("Chain"));

    Say(Message.ShopNotification);
    Say(Message.ShopNotification);
    Run(0.6f);
    // Two notifications within 0.6 s play the shop badge only once.
    Assert.Equal(1, Played("Shop"));
    Button(top, "btnShop").onClick.Invoke();
    Assert.Equal(Page.Shop, CurrentPage);
    // Opening the shop plays the badge's disable animation, so the next notification plays it
    // again.
    Assert.Equal(1, Played("Shop", UIAnimationEvent.Disable));
    Say(Message.ShopNotification);
    Run(0.6f);
    Assert.Equal(2, Played("Shop"));

    Add("lootBox", 2);
    Say(Message.BoxReceived);
    var crops = Field<Image>(top, "cropsNotification");
    Assert.True(crops.gameObject.activeSelf);
    // The crops badge shows the loot box count of 2 in its text child.
    Assert.Equal("2", crops.GetComponentInChildren<TMP>().text);
  }

  [Fact]
  public void WindowDailyClaimGrantsTheRewardShowsItsPopupAndWaits()
  {
    Scene();
    Item<ItemDailyBonusCrowd>(UIItemType.ItemDailyBonus);
    var daily = Window<WindowDaily>(null, On(Page.DailyBonus));
    Request(Page.DailyBonus);
    var items = Field<RectTransform>(daily, "itemsParent");
    var claim = Button(daily, "btnClaim");
    // The daily counter has two rewards, so two items appear.
    Assert.Equal((2, "Claim"), (items.childCount, Text(daily, "textButton")));
    claim.onClick.Invoke();
    Assert.Equal(50, Res.GetAmount("resources.gold"));
    Assert.Equal(PopupType.Gold, heard.Popups.Last()[0]);
    // After claiming, the button stays disabled and reads Tomorrow.
    Assert.Equal((false, "Tomorrow"), (claim.interactable, Text(daily, "textButton")));
    Add("daily", -86400); // a day later
    Say(Message.DailyNotification);
    claim.onClick.Invoke();
    Assert.Equal(2, Res.GetAmount("resources.lootBox"));
    Assert.Equal(PopupType.Box, heard.Popups.Last()[0]);
    // The second claim gives both loot boxes and moves the label on to the next month.
    Assert.Equal("Next month", Text(daily, "textButton"));
  }

  [Fact]
  public void WindowQuestsFarmLightsTheRainbowWithCollectedQuestsAndBuysItsBonus()
  {
    Scene();
    Item<ItemQuest>(UIItemType.ItemQuest);
    var checkers = Rows<Image>(9);
    // Each checker gets a mark child image.
    checkers.ForEach(checker => new GameObject("mark", typeof(RectTransform), typeof(Image)).transform.SetParent(checker.transform, false));
    var window = Window<WindowQuestsFarm>(null, On(Page.Quests), ("checkers", checkers),
      ("longRainbow", new ReferenceGetter(RT.Longs, "longs.rainbow")), ("bonusRainbow", new ReferenceGetter(RT.TimeBonuses, "timeBonuses.rainbow")));
    Request(Page.Quests);
    var items = Field<RectTransform>(window, "itemsParent");
    // Four quests exist but three are shown at once.
    Assert.Equal(3, items.childCount);
    Add("market", 1);
    Run(1.1f);
    var quest = items.GetChild(0).GetComponent<ItemQuest>();
    Button(quest, "btnCollect").onClick.Invoke();
    Assert.Equal(5, Res.GetAmount("resources.gems"));
    // The collected quest's place takes quest 4, whose name fills "Sell {0}" with its amount.
    Assert.Equal("Sell 4", Text(quest, "description")); // the place goes on to the next quest
    Assert.Equal(new Color(62f / 255f, 188f / 255f, 73f / 255f), checkers[0].color);

    var rainbow = RT.Longs.GetData<DataLong>("longs.rainbow");
    rainbow.Set(9);
    Button(window, "rainbowButton").onClick.Invoke();
    Assert.Equal(0, rainbow.Value);
    // Buying resets the rainbow count and starts its 600 s bonus, shown as 10:00.
    Assert.Equal(("10:00", "Rainbow bonus"), (Text(window, "rainbowTitle"), Text(window, "rainbowText")));
  }

  [Fact]
  public void WindowSiloShowsTheNextLevelAndUpgradesWithRankAndCost()
  {
    Scene();
    Item<ItemSilo>(UIItemType.ItemSilo);
    var silo = Window<WindowSilo>(null, On(Page.Harvest));
    var upgrade = Button(silo, "btnUpgrade");
    Request(Page.Harvest);
    Assert.Equal("Storage time <color=#00ff00ff>1h</color>", Text(silo, "description"));
    // The next silo adds 30 minutes for 100 gold, and at rank 1 the upgrade is locked.
    Assert.Equal(("+30min", "100", "Needs level 2"), (Text(silo, "delta"), Text(silo, "price"), Text(silo, "status")));
    Assert.False(upgrade.interactable);
    Add("experience", 30); // rank 4
    Add("gold", 300);
    Request(Page.Harvest);
    Assert.True(upgrade.interactable);
    upgrade.onClick.Invoke();
    Assert.Equal("Storage time <color=#00ff00ff>1h 30min</color>", Text(silo, "description"));
    upgrade.onClick.Invoke();
    // Two upgrades cost 100 and 200, which uses up all 300 gold.
    Assert.Equal(0, Res.GetAmount("resources.gold"));
    // At the last silo the upgrade button hides.
    Assert.Equal((false, "Maximum level"), (upgrade.gameObject.activeSelf, Text(silo, "status")));
  }

  [Fact]
  public void WindowStatShowsARowPerKeyAndHidesTheRest()
  {
    Scene();
    Add("time", 5400);
    Add("swipes", 12);
    Add("plant", 1);
    // Five rows are given for four keys, so the fifth must hide.
    var stat = Window<WindowStat>(null, On(Page.Stat), ("keys", new[] { "stat_level", "stat_hours", "stat_swipes", "stat_plants" }),
      ("labels", Rows<TMP>(5)), ("values", Rows<TMP>(5)), ("icons", Rows<Image>(5)));
    Request(Page.Stat);
    var labels = Field<List<TMP>>(stat, "labels");
    var values = Field<List<TMP>>(stat, "values");
    // 5400 s shows as 90 under a "min" label.
    Assert.Equal(new[] { "1", "90", "12", "1" }, values.Take(4).Select(value => value.text));
    Assert.Equal(("min", "Level 1", false), (labels[1].text, Text(stat, "subtitle"), labels[4].gameObject.activeSelf));
    Add("time", 72000 - 5400);
    Request(Page.Stat);
    // 72000 s in all shows as 20 hours under the stat_hours key.
    Assert.Equal(("20", "stat_hours"), (values[1].text, labels[1].text));
  }

  [Fact]
  public void WindowSunRunsTheBonusFasterAndHalvesTheIncomeWhenItEnds()
  {
    Scene();
    var window = Window<WindowSun>(null, Permanent);
    var sun = Button(window, "btnSun");
    sun.onClick.Invoke();
    // The sun button opens the bonus page.
    Assert.Equal(Page.BonusSun, CurrentPage);
    RT.TimeBonuses.GetData<DataTimeBonus>("timeBonuses.sun").Buy(Res, false);
    var coin = Rows<Image>(1)[0];
    Say(Message.IncomeCollected, coin);
    // During the bonus, a collected coin hides and one child appears under the sun button.
    Assert.Equal((false, 1), (coin.gameObject.activeSelf, sun.transform.childCount));
    Run(0.9f); // 0.8 s at a third of three times the speed
    Assert.Equal(0, sun.transform.childCount);
    Run(1.2f);
    // When the 2 s bonus ends the income multiplier drops to 0.5 and the result page opens. Later
    // coins no longer fly.
    Assert.Equal((0.5, Page.SunResult), (farm.Slots.IncomeMultiplier, CurrentPage));
    Say(Message.IncomeCollected, coin);
    Assert.Equal(0, sun.transform.childCount);

    Run(10); // the first bonus's flips stop
    var bonus = RT.TimeBonuses.GetData<DataTimeBonus>("timeBonuses.sun");
    bonus.Reference.Duration = 30;
    bonus.Buy(Res, false);
    var icon = Field<Image>(window, "sunIcon").transform;
    var (flips, side) = (0, 1f);
    // Counts each change of the icon's x scale over 900 frames of the 30 s bonus.
    for (int i = 0; i < 900; i++, Frame()) if (icon.localScale.x != side) (flips, side) = (flips + 1, icon.localScale.x);
    Assert.InRange(flips, 1, 15); // one flip at most every 2 s
  }

  [Fact]
  public void WindowLootBoxesInfoShowsRaritiesAndWeightsAsPercents()
  {
    Scene();
    var info = Window<WindowLootBoxesInfo>(null, On(Page.Crops), ("commonTexts", Rows<TMP>(2)), ("goldenTexts", Rows<TMP>(2)),
      ("commonValues", Rows<TMP>(2)), ("goldenValues", Rows<TMP>(2)),
      ("lootBoxCommon", new ReferenceGetter(RT.LootBoxes, "resources.lootBox")), ("lootBoxGolden", new ReferenceGetter(RT.LootBoxes, "resources.golden")));
    Request(Page.Crops);
    string Texts(string name) => string.Join(" ", Field<List<TMP>>(info, name).Select(text => text.text));
    // Golden texts show the rarity names, and the values show each box's weights as percents.
    Assert.Equal(("Common Rare", "70% 30%", "90% 10%"), (Texts("goldenTexts"), Texts("commonValues"), Texts("goldenValues")));
  }

  [Fact]
  public void WindowSettingsFarmRequestsItsPagesAndHidesTheRateButton()
  {
    Scene();
    var settings = Window<WindowSettingsFarm>(null, On(Page.Settings));
    var rate = Button(settings, "btnRate").gameObject;
    Request(Page.Settings);
    Assert.True(rate.activeSelf);
    Say(Message.Rate);
    // The Rate message hides the rate button.
    Assert.False(rate.activeSelf);
    Button(settings, "btnStat").onClick.Invoke();
    // The stat page is requested with Settings passed as its second parameter.
    Assert.Equal((Page.Stat, Page.Settings), (CurrentPage, heard.Last().parameters.Get<Page>(1)));
    Button(settings, "btnLanguage").onClick.Invoke();
    Assert.Equal(Page.Instagram, CurrentPage);
    Button(settings, "btnPurchases").onClick.Invoke();
    Assert.Equal(Message.RestoreTransactions, heard.Last().message);
    Button(settings, "btnClose").onClick.Invoke();
    Assert.Equal(Page.Base, CurrentPage);
    RT.Bools.GetData<DataBool>("bools.rateUs").Set(true);
    rate.SetActive(true);
    Request(Page.Settings);
    // Once rateUs is set, opening the page hides the button even after it was forced active.
    Assert.False(rate.activeSelf);
  }

  /// <summary>
  /// This id is shared with the purchase that Scene loads.
  /// </summary>
  const string Restored = "farm.restored";

  [Fact]
  public void WindowSettingsFarmRestoresWhatTheStoreSoldToAnEarlierProfile()
  {
    DataPurchase Restore()
    {
      // Each call builds a new settings window and presses its purchases button.
      Button(Window<WindowSettingsFarm>(null, On(Page.Settings)), "btnPurchases").onClick.Invoke();
      return RT.Purchases.GetData<DataPurchase>(Restored);
    }
    Scene();
    Assert.Equal(0, Restore().Count); // nothing paid
    StoreBilling.Pay(Restored);
    RT.Purchases.GetData<DataPurchase>(Restored).Buy();
    // Without keep, PlayerPrefs are cleared, while the store still holds the payment.
    Scene(); // a new profile
    Restore();
    // Restoring twice counts the purchase only once.
    Assert.Equal(1, Restore().Count); // counted once
  }

  [Fact]
  public void ATimeBonusSavedWhileRunningCountsOnAfterLoading()
  {
    Scene();
    // The rainbow bonus lasts 600 s.
    RT.TimeBonuses.GetData<DataTimeBonus>("timeBonuses.rainbow").Buy(Res, false);
    Run(1.1f);
    Save();
    Scene(keep: true);
    var bonus = RT.TimeBonuses.GetData<DataTimeBonus>("timeBonuses.rainbow");
    // Left moves in whole seconds: 1.1 s leaves 599 after reloading.
    Assert.Equal(599f, bonus.Left);
    Run(2.05f);
    // Another 2.05 s leaves 597.
    Assert.Equal(597f, bonus.Left);
  }
}
