namespace CyreLor
{
  /// <summary>Keys under which the statics (scene-wide services) register themselves.</summary>
  public enum StaticType
  {
    None, UI, Data, Localization, DevelopmentInfo, Coroutines, GameManager, MainCamera, RankSystem, DailyBonus,
    InApp, AnalyticsAmplitude, AdsUnity, AdsIronSource, AdsFacebook
  }

  /// <summary>Messages that statics pass on to their subscribers.</summary>
  public enum Message
  {
    None, RequestPage, SetPage, SetStartPage, NewPopup, TranslateAll, Subscribe, ItemClick, ToBattle, ToHangar,
    UnitInstantiated, UpdateDaily, DailyNotification, ShopNotification, QuestsNotification, QuestStateChanged,
    TutorialStepComplete, AllSlotsHarvested, GardenModeChanged, IncomeCollected, BoxReceived, RemakeChain,
    ChainRewardReady, ChainAdsStep, RestoreTransactions, Rate
  }

  /// <summary>Kinds of references and of the data collections made from them.</summary>
  public enum ReferenceType
  {
    None, Resources, Longs, Bools, Strings, RewardsCounter, Purchases, Scenes, Units, Towers, Actions, Farm,
    FarmRescue, Faculty, Tutorials, Slots, Silos, TimeBonuses,
    RewardPlaces,
    Plants,
    Quests,
    Bonuses,
    LootBoxes,
  }

  /// <summary>Kinds of UI list items; each is a prefab under <see cref="ExtensionMethods.ItemsPath"/>.</summary>
  public enum UIItemType
  {
    None, ItemTip, ItemMenu, ItemObject, ItemSkinInformer, ItemRewardPlace, ItemDailyBonus, ItemQuest, ItemSilo
  }
}

namespace CyreLor.UI
{
  /// <summary>Pages that the UI static switches between.</summary>
  public enum Page
  {
    Base, Settings, Shop, GameMode, Result, Fail, DailyBonus, RemoveAds, NoAds, PrivacyPolicy, Stat, Quests,
    PurchaseConfirm, Plant, Market, Harvest, Crops, Chain, Instagram, BonusSun, SunResult, BonusCloud
  }

  /// <summary>What a WindowCollection draws: the profile's datas or the container's references.</summary>
  public enum CollectionType { None, Datas, Refs }
}
