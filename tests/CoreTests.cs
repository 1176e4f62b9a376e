/*
 * Exercises the game's data items, profile saving and UI windows in the engine host. Start from
 * the Scene helpers starts a game from the given reference lists, and Request shows a page.
 * EngineHost.Run or Frame then advances time so that delayed work and closes finish. Assertions
 * read the texts, child counts, active flags and current page that the windows leave behind, and
 * the errors written to EngineHost.Logs.
 */
using System.Collections.Generic;
using System.Linq;
using CyreLor.DRSHOT;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CyreLor.Tests.Scene;

namespace CyreLor.Tests
{
  public class CoreTests
  {
    [Fact]
    public void DrShotDatasNotifyAndSurviveJson()
    {
      var weapon = new DataWeaponDrShot("gun", new ReferenceWeaponDrShot { Id = "weapons.gun" });
      int heard = 0;
      weapon.OnChangedItem += () => heard++;
      weapon.Upgrade();
      weapon.IncrementShots(3);
      weapon.IncrementShots(2);
      // Upgrade and each IncrementShots notify once, so heard is 3, and the shots add up to 3 + 2
      // = 5.
      Assert.Equal((1L, 5L, 3), (weapon.Level, weapon.Shots, heard));
      // The saved form keys the weapon by its id under "weapons", the name Load is given to find
      // its collection.
      var saved = Json(new Dictionary<string, object> { ["gun"] = weapon.Serialize() });
      var weapons = new DataCollection<DataWeaponDrShot>();
      weapons.Load("weapons", new Dictionary<string, object> { ["weapons"] = saved });
      var loaded = weapons.GetItem<DataWeaponDrShot>("gun");
      Assert.Equal((1L, 5L), (loaded.Level, loaded.Shots));
    }

    [Fact]
    public void ProfileIsSavedOnPauseAndReadOnTheNextStart()
    {
      var longs = Refs(ReferenceType.Longs, Value("longs.best", 5));
      Start(longs);
      Assert.Equal(5, ReferenceType.Longs.GetData<DataLong>("longs.best").Value);
      // Setting 42 changes the data only, and the pause that follows is what writes the profile.
      ReferenceType.Longs.GetData<DataLong>("longs.best").Set(42);
      EngineHost.Pause(true);
      // The second Start, given true, reads 42 instead of the reference value 5, so the value
      // saved on pause outlives the restart.
      Start(true, longs);
      Assert.Equal(42, ReferenceType.Longs.GetData<DataLong>("longs.best").Value);
    }

    [Fact]
    public void WindowCollectionDrawsOneItemPerElementAndRedrawsThemWhenShownAgain()
    {
      // The first place reward has only Place and the second a MaxPlace as well, so they draw "3"
      // and "4-10".
      Start(Refs(ReferenceType.RewardPlaces, new ReferenceRewardPlace { Place = 3, Amount = 50 }, new ReferenceRewardPlace { Place = 4, MaxPlace = 10, Amount = 20 }),
        Refs(ReferenceType.Longs, Value("a", 1), Value("b", 2)));
      var row = Prefab(UIItemType.ItemRewardPlace);
      Set(row.gameObject.AddComponent<ItemRewardPlace>(), "place", Add<TextMeshProUGUI>(row), "reward", Add<TextMeshProUGUI>(row));
      var item = Prefab(UIItemType.ItemObject);
      Set(item.gameObject.AddComponent<ItemObjectCrowd>(), "toggle", Add<Toggle>(item), "icon", Add<Image>(item));
      // Each window gets its own parent, so the child counts of the two collections stay apart.
      RectTransform Window(CollectionType type, UIItemType itemType, ReferenceType referenceType)
      {
        var parent = Add<RectTransform>();
        Add<WindowCollection>(null, "pages", new[] { Page.Shop }, "itemsParent", parent, "collectionType", type, "itemType", itemType, "referenceType", referenceType);
        return parent;
      }
      // Refs draws one row per reference, while Datas draws one item per data made from the Longs
      // references.
      var places = Window(CollectionType.Refs, UIItemType.ItemRewardPlace, ReferenceType.RewardPlaces);
      var objects = Window(CollectionType.Datas, UIItemType.ItemObject, ReferenceType.Longs);
      Request(Page.Shop);
      var texts = places.GetComponentsInChildren<TextMeshProUGUI>();
      var icons = objects.GetComponentsInChildren<Image>();
      // Clearing the drawn texts and sprites means only a redraw on the later show can bring the
      // values back.
      foreach (var text in texts) text.text = "";
      foreach (var icon in icons) icon.sprite = null;
      Request(Page.Base);
      Request(Page.Shop); // drawn once, redrawn on the later show
      Assert.Equal((2, 2), (places.childCount, objects.childCount));
      Assert.Equal(new[] { "3", "50", "4-10", "20" }, texts.Select(t => t.text));
      // Icons are loaded by the path Icons/ plus the data id; an unregistered sprite comes back
      // blank and named by that path.
      Assert.Equal(new[] { "Icons/a", "Icons/b" }, icons.Select(i => i.sprite.name));
    }

    /// <summary>
    /// Each case clears one required setting of an otherwise complete window; the show must log
    /// only that error and add no children.
    /// </summary>
    [Theory]
    [InlineData("itemsParent", null, "Items Parent is NULL")]
    [InlineData("referenceType", ReferenceType.None, "referenceType == ReferenceType.None")]
    [InlineData("collectionType", CollectionType.None, "collectionType == CollectionType.None")]
    [InlineData("itemType", UIItemType.None, "itemType == UIItemType.None")]
    public void WindowCollectionLogsAMissingSettingAndDrawsNothing(string field, object value, string error)
    {
      Start(Refs(ReferenceType.Longs, Value("a", 1)));
      var parent = Add<RectTransform>();
      var window = Add<WindowCollection>(null, "pages", new[] { Page.Shop }, "itemsParent", parent, "itemType", UIItemType.ItemTip, "referenceType", ReferenceType.Longs);
      // The setting is cleared after the component is added but before the first show, which is
      // when it is checked.
      Set(window, field, value);
      Request(Page.Shop);
      Assert.Equal(new[] { "Error: " + error }, EngineHost.Logs);
      Assert.Equal(0, parent.childCount);
    }

    [Fact]
    public void PanelSubscribeSendsSubscribeAndHidesAfterTheGivenSeconds()
    {
      Start();
      var heard = new Recorder();
      var self = Add<RectTransform>();
      var button = Add<Button>(self);
      Add<PanelSubscribe>(null, "selfRect", self, "subscribeButton", button);
      // The panel starts hidden and is shown by hand before the button is clicked.
      Assert.False(self.gameObject.activeSelf);
      self.gameObject.SetActive(true);
      button.onClick.Invoke();
      EngineHost.Run(0.5f);
      Assert.Contains(heard, h => h.message == Message.Subscribe && h.parameters.Get<bool>(0));
      // Say sends Subscribe with 2, which the panel takes as seconds before hiding: it is still
      // shown at 1.9 s and hidden by 2.1 s.
      Say(Message.Subscribe, 2);
      EngineHost.Run(1.9f);
      Assert.True(self.gameObject.activeSelf);
      EngineHost.Run(0.2f);
      Assert.False(self.gameObject.activeSelf);
    }

    [Fact]
    public void ItemReferenceUniversalDrawerShowsIconAndAmountAndFollowsTheData()
    {
      Start(Refs(ReferenceType.Resources, Value("resources.gold", 10)));
      var icon = Add<Image>();
      var text = Add<TextMeshProUGUI>();
      // The getter names the gold resource; the drawer fills the icon and text during the frame.
      Add<ItemReferenceUniversalDrawer>(null, "getter", new ReferenceGetter(ReferenceType.Resources, "resources.gold"), "icon", icon, "text", text);
      EngineHost.Frame();
      Assert.Equal(("Icons/resources.gold", "10"), (icon.sprite.name, text.text));
      // Changing the resource by 5 takes it from 10 to 15, and the text follows with no frame in
      // between, so the drawer listens to the data.
      Res.Change("resources.gold", 5);
      Assert.Equal("15", text.text);
    }

    [Fact]
    public void WindowLanguagePicksALanguageAndReturnsToSettings()
    {
      Start();
      var list = Add<RectTransform>();
      Add<TextMeshProUGUI>(Add<Button>(list));
      Add<WindowLanguage>(null, "pages", new[] { Page.Instagram }, "buttonPrefab", list.GetChild(0).GetComponent<Button>(), "btnClose", Add<Button>());
      // Settings is passed as the page to go back to once a language is picked.
      Request(Page.Instagram, Page.Settings);
      Assert.Equal(new[] { "English", "Russian" }, list.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text));
      // Picking the second language makes c_id translate into that language's text and returns the
      // page to Settings.
      list.GetChild(1).GetComponent<Button>().onClick.Invoke();
      Assert.Equal(("ИД", Page.Settings), ("c_id".Translate(), CurrentPage));
    }

    [Fact]
    public void WindowSettingsRescueShowsPlayerIdAndVersion()
    {
      Start(Refs(ReferenceType.Strings, Value("strings.playerId", "p-7")));
      var id = Add<TextMeshProUGUI>();
      var version = Add<TextMeshProUGUI>();
      Add<WindowSettingsRescue>(null, "pages", new[] { Page.Settings }, "userIdText", id, "appVersionText", version);
      Request(Page.Settings);
      // The id text is read from strings.playerId, and the version text from Application.version.
      Assert.Equal(("ID: p-7", "Version: " + Application.version), (id.text, version.text));
    }

    [Fact]
    public void WindowEndGameRescueShowsPointsAndCountsTheReviveDown()
    {
      Start(Refs(ReferenceType.Resources, Value("resources.points", 7)), Refs(ReferenceType.Longs, Value("longs.bestPoints", 20)));
      var texts = new[] { Add<TextMeshProUGUI>(), Add<TextMeshProUGUI>(), Add<TextMeshProUGUI>() };
      var revive = Add<RectTransform>();
      Add<WindowEndGameRescue>(null, "pages", new[] { Page.Fail }, "curPoints", texts[0], "bestPoints", texts[1], "reviveTimeText", texts[2], "reviveButtonPlacer", revive);
      // The countdown starts at 9; it shows 0 at 9.5 s and hides the revive button only between
      // 9.5 s and 10.1 s.
      Request(Page.Fail, true);
      Assert.Equal(new[] { "7", "20", "9" }, texts.Select(t => t.text));
      Assert.True(revive.gameObject.activeSelf);
      // Points follow the resource at once: 7 + 5 shows 12.
      Res.Change("resources.points", 5);
      Assert.Equal("12", texts[0].text);
      EngineHost.Run(9.5f);
      Assert.Equal("0", texts[2].text);
      Assert.True(revive.gameObject.activeSelf);
      EngineHost.Run(0.6f);
      Assert.False(revive.gameObject.activeSelf);
    }

    [Fact]
    public void WindowLeaderboardRescueDrawsOneRowPerPlaceReward()
    {
      Start(Refs(ReferenceType.RewardPlaces, new ReferenceRewardPlace { Place = 3, Amount = 50 }, new ReferenceRewardPlace { Place = 4, MaxPlace = 10, Amount = 20, Color = new Color(1, 0, 0) }));
      var row = Prefab(UIItemType.ItemRewardPlace);
      Set(row.gameObject.AddComponent<ItemRewardPlace>(), "place", Add<TextMeshProUGUI>(row), "reward", Add<TextMeshProUGUI>(row));
      var placer = Add<RectTransform>();
      Add<WindowLeaderboardRescue>(null, "pages", new[] { Page.Stat }, "placer", placer);
      Request(Page.Stat);
      // Showing the page a second time still leaves two rows (four texts), so it does not add rows
      // again.
      Request(Page.Base);
      Request(Page.Stat);
      var texts = placer.GetComponentsInChildren<TextMeshProUGUI>();
      Assert.Equal(new[] { "3", "50", "4-10", "20" }, texts.Select(t => t.text));
      // texts[2] is the place text of the second row, coloured with that reward's Color.
      Assert.Equal(new Color(1, 0, 0), texts[2].color);
    }

    [Fact]
    public void WindowDailyBonusCommonPaysTodaysRewardAndCloses()
    {
      var daily = new ReferenceRewardCounter { Id = "rewards.counter.daily" };
      // Three daily rewards of 10, 20 and 30 gold; none has been claimed when the window opens.
      daily.Rewards.Items.AddRange(new[] { 10, 20, 30 }.Select(n => new ReferenceRewardUniversal { ResourceId = "resources.gold", Amount = n, Icon = "Icons/gold" }));
      Start(Refs(ReferenceType.Resources, Value("resources.gold", 0)), Refs(ReferenceType.RewardsCounter, daily));
      var item = Prefab(UIItemType.ItemDailyBonus);
      Set(item.gameObject.AddComponent<ItemDailyBonusCrowd>(), "icon", Add<Image>(item), "amount", Add<TextMeshProUGUI>(item), "received", Add<RectTransform>(item).gameObject, "today", Add<RectTransform>(item).gameObject);
      var root = Add<RectTransform>();
      var text = Add<TextMeshProUGUI>();
      var button = Add<Button>();
      Add<WindowDailyBonusCommon>(null, "pages", new[] { Page.DailyBonus }, "root", root, "text", text, "buttonGet", button, "slider", Add<Slider>());
      Request(Page.DailyBonus);
      Assert.Equal(("0/3", 3), (text.text, root.childCount));
      Assert.Equal("20", root.GetChild(1).GetComponentInChildren<TextMeshProUGUI>().text);
      // Each item's children follow the order they were added: icon, amount, received and today;
      // the first item is today's.
      Assert.True(root.GetChild(0).GetChild(3).gameObject.activeSelf);
      button.onClick.Invoke();
      EngineHost.Run(0.3f);
      // After the click and 0.3 s the first reward is paid (0 + 10 gold) and the button turns off.
      Assert.Equal((10d, false), (Res.GetAmount("resources.gold"), button.interactable));
      Assert.Equal((true, false), (root.GetChild(0).GetChild(2).gameObject.activeSelf, root.GetChild(0).GetChild(3).gameObject.activeSelf));
      EngineHost.Run(0.3f);
      // About 0.6 s after the click the window has closed back to Page.Base.
      Assert.Equal(Page.Base, CurrentPage);

      var counter = ReferenceType.RewardsCounter.GetData<DataRewardCounter>("rewards.counter.daily");
      // Claiming the two remaining rewards directly leaves none to take, so a new window opens
      // with its button off.
      counter.Get();
      counter.Get(); // every reward claimed
      var next = Add<Button>();
      Add<WindowDailyBonusCommon>(null, "pages", new[] { Page.DailyBonus }, "root", Add<RectTransform>(), "buttonGet", next);
      Request(Page.DailyBonus);
      Assert.False(next.interactable);
    }

    [Fact]
    public void RequestPageShowsTheWindowsOfThePageAndCloseReturnsToThePageGiven()
    {
      Start();
      var settings = Add<Window>(null, "pages", new[] { Page.Settings }, "defaultPageOnClose", Page.Shop);
      var other = Add<Window>(null, "pages", new[] { Page.Stat });
      // Stat is given as the page to return to, which overrides the window's defaultPageOnClose of
      // Shop.
      Request(Page.Settings, Page.Stat);
      Assert.Equal((Page.Settings, true, false), (CurrentPage, settings.gameObject.activeSelf, other.gameObject.activeSelf));
      settings.Close();
      Assert.Equal((Page.Stat, false, true), (CurrentPage, settings.gameObject.activeSelf, other.gameObject.activeSelf));
      Request(Page.Settings);
      // A delayed close keeps the page until 0.5 s has passed, then falls back to Shop, because
      // this Request gave no return page.
      settings.Close(0.5f);
      EngineHost.Run(0.4f);
      Assert.Equal(Page.Settings, CurrentPage);
      EngineHost.Run(0.2f);
      Assert.Equal(Page.Shop, CurrentPage);
    }

    [Fact]
    public void LoadMakesDatasFromTheReferencesAndReadsOnlyASavedKey()
    {
      Start(Refs(ReferenceType.Longs, Value("a", 1), Value("b", 2)));
      var longs = new DataLongs();
      var saved = Json(new Dictionary<string, object> { ["longs"] = new Dictionary<string, object> { ["a"] = new DataLong("a", Value("a", 10)).Serialize(), ["old"] = new DataLong("old", Value("old", 5)).Serialize() } });
      // No saved entry has the key "other", so the items keep their reference values 1 and 2.
      longs.Load("other", saved);
      Assert.Equal(new[] { 1L, 2L }, longs.Items.Select(item => ((DataLong)item).Value));
      longs.Load("longs", saved);
      // The saved "a" overrides 10 for 1, "b" keeps 2, and "old", which has no reference, is added
      // as a third item with 5.
      Assert.Equal(new[] { 10L, 2L, 5L }, longs.Items.Select(item => ((DataLong)item).Value));
    }
  }
}
