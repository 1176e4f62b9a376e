/*
 * Builds hero-family scenes in code with the Scene helpers, then drives them with page requests,
 * button clicks and frames: the flappy-hero menu's tower building, the daily bonus page, the skins
 * shop with store purchases and its close ad, the merge next-unit panel, and the splat result
 * window's ad counting. Each builder resets the engine, loads a profile from reference collections
 * and an optional saved JSON, adds the UI and in-app statics, and subscribes a Recorder. Windows
 * are made inactive, have child parts wired into named fields, and are then activated so they wake
 * with every field in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyreLor.ANIMAL;
using CyreLor.EXTENSION;
using CyreLor.HERO;
using CyreLor.UI;
using CyreLor.UI.MERGE;
using CyreLor.UI.SPLAT;
using GDB.UI;
using Newtonsoft.Json;
using Store;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;
using static CyreLor.Tests.Scene;

namespace CyreLor.Tests
{
  // Flappy-hero menu, hero skins, merge panel and splat result window.
  public class HeroTests
  {
    /// <summary>
    /// Every message the UI static passes on; Scene subscribes a fresh Recorder each time it builds
    /// a world.
    /// </summary>
    Recorder heard;
    /// <summary>
    /// Placements of completed ads from the provider that Scene adds for shop_close and result; an
    /// id is added only when an ad finishes with a true result.
    /// </summary>
    List<string> shown;
    /// <summary>
    /// Looks a data object up by id in a reference type's collection, cast to T.
    /// </summary>
    static T Data<T>(ReferenceType type, string id) where T : Data => type.GetData<T>(id);

    // The statics a scene holds: data (profile class, references, saved JSON), UI, in-app, ads of the skins' close and the result.
    void Scene(string profile, string saved, params ReferenceCollection[] refs)
    {
      // The reset comes before the save is written, so the save belongs to the new world that Load
      // reads.
      Reset();
      // With null, no save is written and the profile starts from the reference values.
      if (saved != null) PlayerPrefs.SetString(DataManager.SaveKey, saved);
      Load(profile, refs);
      Add<UIManager>(); Add<InAppManager>();
      heard = new Recorder();
      // Ads runs a frame so the provider loads its interstitials before any window can ask for
      // them.
      shown = Ads("shop_close", "result");
    }

    // A component on a child of the owner, set into the owner's field of that name.
    static T Part<T>(Component owner, string field) where T : Component
    {
      var part = new GameObject(field).AddComponent<T>();
      // Parenting to the owner lets lookups in the owner's children, such as
      // GetComponentInChildren, find the part.
      part.transform.SetParent(owner.transform);
      SetField(owner, field, part);
      return part;
    }

    // A window built inactive, its pages and fields set before it wakes.
    static T NewWindow<T>(Page page) where T : Window
    {
      // The object starts inactive so AddComponent does not wake the window before its pages list
      // is set; callers wire more fields and activate it themselves.
      var go = new GameObject(typeof(T).Name);
      go.SetActive(false);
      var window = go.AddComponent<T>();
      SetField(window, "pages", new List<Page> { page });
      return window;
    }

    // The flappy-hero menu on the Base page: 190 gold, a tower of grades at 150, 150 and 0.
    WindowMainMenuFlappyHero Menu(string saved = null)
    {
      // Grades cost 150, 150 and 0 gold. With 190 gold held, the first build leaves 40 and the
      // second is 110 short.
      var grades = new[] { 150.0, 150, 0 }.Select(price => new ReferenceGradeHero { Price = Cost(price) }).ToList();
      // longs.daily.days at 0 and bools.rateUs false seed the daily bonus and the rate-us helper;
      // towers.main holds the three grades.
      Scene(nameof(ProfileHero), saved, Refs(ReferenceType.Resources, Value("resources.gold", 190.0)),
        Refs(ReferenceType.Longs, Value("longs.daily.days", 0L)),
        Refs(ReferenceType.Bools, Value("bools.rateUs", false)),
        Refs(ReferenceType.Towers, new ReferenceTowerHero { Id = "towers.main", Grades = grades }));
      var window = NewWindow<WindowMainMenuFlappyHero>(Page.Base);
      foreach (var field in new[] { "gameStart", "buildButton" }) Part<Button>(window, field);
      Part<RectTransform>(window, "buildInCaptionPlacer");
      foreach (var field in new[] { "buildInAmountText", "buildCostAmountText" }) Part<TextMeshProUGUI>(window, field);
      // The rate-us helper is itself a part of the window and gets its own rateButton child.
      Part<Button>(Part<RateUsHelperHero>(window, "rateUsHelper"), "rateButton");
      window.gameObject.SetActive(true);
      return window;
    }

    [Fact]
    public void FlappyMenuStartsBuildsTowerAndShowsShortfall()
    {
      var window = Menu();
      T Field<T>(string field) => GetField<T>(window, field);
      var (start, build, caption) = (Field<Button>("gameStart"), Field<Button>("buildButton").gameObject, Field<RectTransform>("buildInCaptionPlacer").gameObject);
      var (shortfall, cost) = (Field<TextMeshProUGUI>("buildInAmountText"), Field<TextMeshProUGUI>("buildCostAmountText"));
      // Base is requested and a frame is run so the menu shows and refreshes before any click.
      Request(Page.Base);
      Frame();
      var tower = Data<DataTowerHero>(ReferenceType.Towers, "towers.main");
      var gold = Data<DataResource>(ReferenceType.Resources, "resources.gold");
      // Build clicks and then runs half a second so the build tween ends before the checks. From
      // 190 gold, the first build pays 150, which leaves 40 and a tower value of 1. The next grade
      // costs 150, so the button hides and the caption shows 150 - 40 = 110. Adding 110 gold
      // brings the total back to 150, and the second build pays it, so the tower reaches Max.
      void Build() { build.GetComponent<Button>().onClick.Invoke(); Run(0.5f); } // after the tween

      start.onClick.Invoke();
      Assert.Contains(heard, h => h.message == Message.ToBattle);
      // Before any build, the cost text shows the first grade's 150 and the shortfall caption is
      // hidden.
      Assert.Equal((true, false, "150"), (build.activeSelf, caption.activeSelf, cost.text));
      Build();
      Assert.Equal((1L, 40.0), (tower.Value, gold.Value));
      Assert.Equal((false, true, "110"), (build.activeSelf, caption.activeSelf, shortfall.text));
      gold.Increment(110);
      Build();
      Assert.True(tower.Max);
      Assert.Equal((false, false), (build.activeSelf, caption.activeSelf));
      Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void DailyBonusStaticAsksTheMenuForTheDailyPageOnceADay()
    {
      // Each start builds the menu, optionally from a save, adds the daily bonus static and runs a
      // frame so it can request its page.
      void Start(string saved)
      {
        Menu(saved);
        Add<DailyBonusManager>();
        Frame();
      }
      Start(null);
      Assert.Equal(Page.DailyBonus, CurrentPage); // the first start of the day
      Request(Page.Base);
      // A pause followed by a resume on the same day must not bring the bonus page back.
      Pause(true);
      Pause(false);
      Assert.Equal(Page.Base, CurrentPage); // back from pause the same day
      Start(PlayerPrefs.GetString(DataManager.SaveKey)); // saved on pause
      Assert.Equal(Page.Base, CurrentPage);
      Data<DataLong>(ReferenceType.Longs, "longs.daily.days").Set(DateTime.Now.AddDays(1).DayOfYear); // a day number past today's, as from late last year
      // Resuming checks the stored day again. It differs from today, so the bonus page is
      // requested once more.
      Pause(false);
      Assert.Equal(Page.DailyBonus, CurrentPage);
    }

    /// <summary>
    /// Purchase ids used by the skins scene and by Own; unit B is sold through Knight.
    /// </summary>
    const string RemoveAds = "zalrarel.citygangs.removeads", Offer = "zalrarel.citygangs.offers.ironman", Knight = "hero.knight";
    /// <summary>
    /// Parts of the skins window that Skins keeps for the tests to inspect.
    /// </summary>
    WindowSkins skins;
    RectTransform root;
    ScrollRect scroller;
    TextMeshProUGUI skinName;

    T Skin<T>(string field) => GetField<T>(skins, field);
    /// <summary>
    /// Sprite names of the item icons under root, in child order, which is the order the window
    /// lists the units.
    /// </summary>
    string[] Icons => Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i).GetComponent<Image>().sprite.name).ToArray();
    /// <summary>
    /// Clicks a named window button, then runs half a second so its tween ends.
    /// </summary>
    void Click(string button) { Skin<Button>(button).onClick.Invoke(); Run(0.5f); } // after the tween

    /// <summary>
    /// Adds T to the item type's registered prefab, with components wired into its named fields, so
    /// instances the window makes carry them.
    /// </summary>
    static void Item<T>(UIItemType type, params (string field, Type component)[] parts) where T : Component
    {
      var item = Prefab(type).gameObject.AddComponent<T>();
      foreach (var (field, component) in parts) SetField(item, field, item.gameObject.AddComponent(component));
    }

    // Units A (order 3, free, current), B (order 1, store purchase), C (order 2, from 50 gold); 100 gold held.
    void Skins()
    {
      ReferenceUnitHero Unit(string id, int order) => new ReferenceUnitHero { Id = id, Name = id, Icon = "icons/" + id, Description = id + " desc", Order = order };
      var (a, b, c) = (Unit("A", 3), Unit("B", 1), Unit("C", 2));
      (a.Current, b.PurchaseId, c.Unlock) = (true, Knight, Cost(50));
      Scene(nameof(ProfileHero), null, Refs(ReferenceType.Resources, Value("resources.gold", 100.0)),
        Refs(ReferenceType.Longs, Value("zalrarel.citygangs.removeadsDate", 0L)),
        Refs(ReferenceType.Purchases, new[] { RemoveAds, Offer, Knight }.Select(id => (IReference)new ReferencePurchase { Id = id, BaseCost = 4.99 }).ToArray()),
        Refs(ReferenceType.Units, a, b, c));
      // Both item prefabs are registered before the window wakes and lists the units.
      Item<ItemObjectCrowd>(UIItemType.ItemObject, ("toggle", typeof(Toggle)), ("icon", typeof(Image)));
      Item<ItemSkinInformer>(UIItemType.ItemSkinInformer, ("icon", typeof(Image)), ("description", typeof(TextMeshProUGUI)));
      skins = NewWindow<WindowSkins>(Page.Shop);
      foreach (var field in new[] { "unlockNowButtonPlacer", "skinInformerPlacer", "root" }) Part<RectTransform>(skins, field);
      foreach (var field in new[] { "purchaseButton", "scrollLeftButton", "scrollRightButton" }) Part<Button>(skins, field);
      Part<TextMeshProUGUI>(skins, "purchaseCost");
      skinName = Part<TextMeshProUGUI>(skins, "skinNameText");
      Part<ToggleGroup>(skins, "skinsToggleGroup");
      // The scroll rect sits on the dragger's object; its normalized position is what the scroll
      // checks read.
      scroller = Part<DragSnapper>(skins, "dragger").gameObject.AddComponent<ScrollRect>();
      // The shop_close placement matches one of the placements that Scene loads, so closing the
      // shop can play an ad.
      SetField(skins, "priceShopCloseAds", new ReferencePriceAds { PlacementId = "shop_close" });
      skins.gameObject.SetActive(true);
      root = Skin<RectTransform>("root");
    }

    [Fact]
    public void SkinsListsSelectsScrollsBuysAndOffersAdsOnHide()
    {
      Skins();
      Request(Page.Base);
      Assert.Empty(shown); // never shown, so not hidden
      Request(Page.Shop);
      // Opening the shop lists C, A, B. The current unit A sits in the middle.
      Assert.Equal(new[] { "icons/C", "icons/A", "icons/B" }, Icons);
      // A is the selected toggle and name, and the scroller stands at 0.5, the middle of three
      // items.
      Assert.Equal((true, "A", 0.5f), (root.GetChild(1).GetComponent<Toggle>().isOn, skinName.text, scroller.normalizedPosition.x));

      // Two right scrolls from A: the first reaches B at position 1, and the second has nothing
      // further.
      Click("scrollRightButton");
      Click("scrollRightButton");
      Assert.Equal(("B", 1f), (skinName.text, scroller.normalizedPosition.x)); // kept at the last
      Click("scrollLeftButton");
      Assert.Equal("A", skinName.text);

      root.GetChild(2).GetComponent<Toggle>().isOn = true; // a click on B
      var unlock = Skin<RectTransform>("unlockNowButtonPlacer").gameObject;
      // Selecting the store-sold B shows its description, the unlock placer and its store price.
      Assert.Equal(("B", "B desc", true, "4.99 USD"), (skinName.text, Skin<RectTransform>("skinInformerPlacer").GetComponentInChildren<TextMeshProUGUI>().text,
        unlock.activeSelf, Skin<TextMeshProUGUI>("purchaseCost").text));
      var knight = Data<DataPurchase>(ReferenceType.Purchases, Knight);
      Click("purchaseButton");
      Assert.Equal(0, knight.Count); // the store answers unpaid
      // Paying in the store lets the next click complete the purchase, so the count becomes 1, the
      // unlock placer hides, and the listing puts B first.
      StoreBilling.Pay(Knight);
      Click("purchaseButton");
      Assert.Equal((1L, false), (knight.Count, unlock.activeSelf));
      Assert.Equal(new[] { "icons/B", "icons/C", "icons/A" }, Icons);

      // Leaving the shop after it was shown plays the shop_close interstitial and opens the
      // RemoveAds page.
      Request(Page.Base);
      Assert.Equal((1, Page.RemoveAds), (shown.Count, CurrentPage));
      Request(Page.Shop);
      Request(Page.Base);
      Assert.Single(shown); // once a day
      Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Pays in the store and records the purchase in data, so the profile counts it as owned.
    /// </summary>
    static void Own(string purchase)
    {
      StoreBilling.Pay(purchase);
      Data<DataPurchase>(ReferenceType.Purchases, purchase).Buy();
    }

    /// <summary>
    /// Owning either remove-ads or the offer purchase means closing the shop plays no ad and the
    /// page stays at Base.
    /// </summary>
    [Theory]
    [InlineData(RemoveAds)]
    [InlineData(Offer)]
    public void SkinsCloseShowsNoAdWhenRemoveAdsOrOfferOwned(string owned)
    {
      Skins();
      Own(owned);
      Request(Page.Shop);
      Request(Page.Base);
      Assert.Equal((0, Page.Base), (shown.Count, CurrentPage));
    }

    [Fact]
    public void NextUnitPanelShowsIconsLevelAndWeightedProgressAndFollowsChanges()
    {
      // Three merge units of levels 1 to 3 whose slot and hidden icon names carry their level.
      ReferenceUnitMerge Unit(long level) => new ReferenceUnitMerge { Id = "u" + level, Level = level, IconSlot = "slot/" + level, IconHidden = "hidden/" + level };
      Scene(nameof(ProfileMerge), null, Refs(ReferenceType.Units, Unit(1), Unit(2), Unit(3)));
      // Units keyed by level. Counts of 1 on levels 1 and 2 make level 2 the highest one owned.
      var units = ReferenceType.Units.GetDatas<DataUnitsMerge>().ItemsByLevel;
      units[1].Set(1);
      units[2].Set(1);
      var panel = new GameObject("panel").AddComponent<PanelNextUnit>();
      var current = Part<Image>(panel, "currentUnit");
      var next = Part<Image>(panel, "nextUnit");
      var level = Part<TextMeshProUGUI>(panel, "level");
      var progress = Part<Slider>(panel, "progress");
      // A frame lets the panel wake and fill its parts: slot/2 for the highest owned unit, the
      // hidden icon of level 3 next to it, and c_lv3 for the level text.
      Frame();
      Assert.Equal(("slot/2", "hidden/3", "c_lv3", 0.75f), (current.sprite.name, next.sprite.name, level.text, progress.value)); // 1 * 0.5 + 1 * 0.25

      // Once the units are set to 0, both images hide and the progress drops to 0 without a frame,
      // so the panel follows data changes as they happen.
      units[1].Set(0);
      units[2].Set(0);
      Assert.Equal((false, false, 0f), (current.gameObject.activeSelf, next.gameObject.activeSelf, progress.value));

      // Owning only the top level shows it with no next image and full progress.
      units[3].Set(1);
      Assert.Equal(("slot/3", false, 1f), (current.sprite.name, next.gameObject.activeSelf, progress.value)); // the top unit has no next
    }

    // Seven levels, the first five passed (level 5 in 75.4 s); an ad on every 3rd close.
    Button Splat(bool cheat, out TextMeshProUGUI[] texts)
    {
      // Levels l1 to l5 are saved completed with durations of i * 15.08 s, so l5 took 75.4 s and
      // the current level is the sixth.
      var levels = Enumerable.Range(1, 5).ToDictionary(i => "l" + i, i => new Dictionary<string, object> { ["id"] = "l" + i, ["completed"] = true, ["duration"] = i * 15.08f });
      Scene(nameof(ProfileSplat), JsonConvert.SerializeObject(new Dictionary<string, object> { ["levels"] = levels }),
        Refs(ReferenceType.Scenes, Enumerable.Range(1, 7).Select(i => (IReference)new ReferenceLevel { Id = "l" + i }).ToArray()),
        Refs(ReferenceType.Longs, Value("longs.time.lastAdsShowData", 0L), Value("longs.counter.adsOnEndSession", 3L), Value("longs.moves.session", 42L)),
        Refs(ReferenceType.Resources, Value("resources.resultCloseCount", 0.0)),
        Refs(ReferenceType.Bools, Value("bools.cheat", cheat)),
        Refs(ReferenceType.Purchases, new ReferencePurchase { Id = "cyronor.rollandsplat.removeads" }));
      var window = NewWindow<WindowResultSplat>(Page.Result);
      texts = new[] { "title1", "valueTime", "valueMoves" }.Select(field => Part<TextMeshProUGUI>(window, field)).ToArray();
      Part<Button>(window, "buttonDouble");
      // priceNext plays its ad through the result placement; dataCheat reads bools.cheat.
      Set(window, "priceNext", new ReferencePriceAds { PlacementId = "result" }, "dataCheat", new ReferenceGetter(ReferenceType.Bools, "bools.cheat"));
      var next = Part<Button>(window, "buttonNext");
      window.gameObject.SetActive(true);
      Request(Page.Result);
      return next;
    }

    [Fact]
    public void SplatResultShowsLevelMovesTimeAndShowsAdOnEveryThirdNext()
    {
      var next = Splat(false, out var texts);
      // The title names level 6, 75.4 s shows as 01:15, and 42 moves are shown.
      Assert.Equal(new[] { "main_level 6", "01:15", "42" }, texts.Select(text => text.text));
      // Counts the recorded SetPage messages whose page is NoAds.
      int NoAds() => heard.Count(h => h.message == Message.SetPage && h.parameters.Get<Page>(0) == Page.NoAds);
      // Three closes, each returning to Base. The first two play nothing, and the third hits the
      // every-third count, plays the result ad and asks once for NoAds.
      for (int close = 1; close <= 3; close++)
      {
        Assert.Empty(shown);
        Request(Page.Result);
        next.onClick.Invoke();
        Assert.Equal(Page.Base, CurrentPage);
      }
      Assert.Equal((1, 1), (shown.Count, NoAds()));

      Frame(); // the next ad loads
      // Closes 4 to 6 play the second ad on the sixth close but do not ask for NoAds again.
      for (int close = 4; close <= 6; close++) next.onClick.Invoke();
      Assert.Equal((2, 1), (shown.Count, NoAds())); // NoAds once a day
      Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void SplatNextCountsNoCloseWithCheatOrRemoveAds(bool cheat, bool removeAds)
    {
      var next = Splat(cheat, out _);
      if (removeAds) Own("cyronor.rollandsplat.removeads");
      for (int close = 0; close < 3; close++) next.onClick.Invoke();
      // With cheat on or remove-ads owned, three closes leave the close counter at 0 and play no
      // ad.
      Assert.Equal((0.0, 0), (Data<DataResource>(ReferenceType.Resources, "resources.resultCloseCount").Value, shown.Count));
    }
  }
}
