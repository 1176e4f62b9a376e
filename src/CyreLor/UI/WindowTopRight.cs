/*
 * Manages the top-right button column. Each button requests its page through the UI reaction
 * channel, and the shop, daily, chain and quests buttons carry notification badges. Visibility
 * follows the tutorial step: it is checked once in Init and updated as TutorialStepComplete
 * messages arrive. Four flags record which badges are up, so repeated notification messages pop a
 * badge with sound only once, until the matching button is pressed or, for the chain badge, until
 * RemakeChain. Garden mode changes animate all six button views, and BoxReceived refreshes the
 * loot box count badge.
 */
namespace CyreLor.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using UTTools;
	using TMPro;
	using CyreLor.FARM;

	using static ExtensionsBase;
	using static CyreLor.FARM.Extensions;

	public class WindowTopRight : WindowFarm
	{
		[SerializeField]
		private Button btnCrops;

		[SerializeField]
		private Button btnShop;

		[SerializeField, SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
		private int soundNotification = -1;

		[SerializeField]
		private UTView btnShopNotification;

		[SerializeField]
		private UTView btnDailyNotification;

		[SerializeField]
		private UTView btnChainNotification;

		[SerializeField]
		private UTView btnQuestsNotification;

		[SerializeField]
		private UTView btnChainView;

		[SerializeField]
		private UTView btnQuestsView;

		[SerializeField]
		private UTView btnSettingsView;

		[SerializeField]
		private UTView btnShopView;

		[SerializeField]
		private UTView btnDailyView;

		[SerializeField]
		private UTView btnCropsView;

		[SerializeField]
		private Image cropsNotification;

		[SerializeField]
		private Button btnDaily;

		[SerializeField]
		private Button btnQuests;

		[SerializeField]
		private Button btnChain;

		[SerializeField]
		private Button btnSettings;

		/// <summary>
		/// Each flag is true while its badge is shown or scheduled to pop, and it suppresses
		/// duplicate pops.
		/// </summary>
		private bool ntfShopActive = false;
		private bool ntfDailyActive = false;
		private bool ntfChainActive = false;
		private bool ntfQuestsActive = false;

		protected override void Init()
		{
			if (!Application.isPlaying)
				return;

			base.Init();

			// A reward already ready at start enables the chain badge without the notification
			// sound. The flag is set so a later ChainRewardReady message does not pop it again.
			if (Farm.ChainAdsRewardReady)
			{
				btnChainNotification.PlayAnimation(UIAnimationEvent.Enable);
				ntfChainActive = true;
			}

			// The crops badge shows the owned loot box count in its first child's text and is
			// hidden when the count is zero.
			cropsNotification.transform.GetChild(0).GetComponent<TextMeshProUGUI>().SetText(Farm.LootBoxes.Owned.ToString());
			cropsNotification.gameObject.SetActive(Farm.LootBoxes.Owned > 0);
			// Tutorial thresholds: shop appears after step 7, crops after step 10, and daily,
			// quests and chain after step 12. Settings sits at y 20 until step 12 and then at y
			// 250. The TutorialStepComplete handler applies the same changes while the game runs.
			btnCropsView.gameObject.SetActive(Farm.Tutorial.Step > 10);
			btnDailyView.gameObject.SetActive(Farm.Tutorial.Step > 12);
			btnQuests.gameObject.SetActive(Farm.Tutorial.Step > 12);
			btnShopView.gameObject.SetActive(Farm.Tutorial.Step > 7);
			btnChain.gameObject.SetActive(Farm.Tutorial.Step > 12);
			btnSettings.GetComponent<RectTransform>().anchoredPosition = new Vector2(-20f, Farm.Tutorial.Step > 12 ? 250 : 20);

			// When no reward is ready and the chain counter is under 6, the chain view plays
			// Custom1. A ChainAdsStep message with step 6 later stops its cyclic animations.
			if (!Farm.ChainAdsRewardReady && Farm.Chain.Counter < 6)
				btnChainView.PlayAnimation(UIAnimationEvent.Custom1);

			btnShop.onClick.AddListener(() =>
			{
				// Clearing the flag lets the next ShopNotification pop the badge again.
				ntfShopActive = false;
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Shop);
				HideNotification(btnShopNotification);
			});

			btnChain.onClick.AddListener(() =>
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Chain);
			});

			btnDaily.onClick.AddListener(() =>
			{
				ntfDailyActive = false;
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.DailyBonus);
				HideNotification(btnDailyNotification);
			});

			btnCrops.onClick.AddListener(() =>
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Crops);
			});

			btnQuests.onClick.AddListener(() =>
			{
				ntfQuestsActive = false;
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Quests);
				HideNotification(btnQuestsNotification);
			});

			btnSettings.onClick.AddListener(() =>
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Settings);
			});

			// Only the first three active quests are checked; one completed quest is enough to pop
			// the badge, once.
			for (int i = 0; i < Mathf.Min(Farm.Quests.ActiveItems.Count, 3); i++)
			{
				// Empty ids are skipped before GetItem is called. The flag is set at once while
				// the pop waits 0.5 s, so later iterations cannot schedule it twice.
				if (!ntfQuestsActive && !Farm.Quests.ActiveItems[i].IsNullOrEmpty() && Farm.Quests.GetItem<DataQuestFarm>(Farm.Quests.ActiveItems[i]).State == QuestState.Completed)
				{
					DelayedAction(0.5f, () => PopNotification(btnQuestsNotification));
					ntfQuestsActive = true;
				}
			}
		}

		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);

			switch (message)
			{
				case Message.BoxReceived:

					cropsNotification.gameObject.SetActive(Farm.LootBoxes.Owned > 0);
					cropsNotification.transform.GetChild(0).GetComponent<TextMeshProUGUI>().SetText(Farm.LootBoxes.Owned.ToString());

					break;

				case Message.GardenModeChanged:

					// Income mode plays Custom2 on every view; any other mode plays Custom3.
					bool isIncome = parameters.Get<GardenMode>(0) == GardenMode.Income;

					btnQuestsView.PlayAnimation(isIncome ? UIAnimationEvent.Custom2 : UIAnimationEvent.Custom3);
					btnChainView.PlayAnimation(isIncome ? UIAnimationEvent.Custom2 : UIAnimationEvent.Custom3);
					btnCropsView.PlayAnimation(isIncome ? UIAnimationEvent.Custom2 : UIAnimationEvent.Custom3);
					btnDailyView.PlayAnimation(isIncome ? UIAnimationEvent.Custom2 : UIAnimationEvent.Custom3);
					btnShopView.PlayAnimation(isIncome ? UIAnimationEvent.Custom2 : UIAnimationEvent.Custom3);
					btnSettingsView.PlayAnimation(isIncome ? UIAnimationEvent.Custom2 : UIAnimationEvent.Custom3);

					break;

				case Message.RemakeChain:

					btnChainView.PlayAnimation(UIAnimationEvent.Custom1);
					ntfChainActive = false;
					HideNotification(btnChainNotification);

					break;

				case Message.ChainAdsStep:

					int step = parameters.Get<int>(0);

					if (step == 6)
					{
						btnChainView.StopCyclicAnimations();
					}

					break;

				case Message.ChainRewardReady:

					// The flag is set immediately even though the pop waits 0.5 s, so a second
					// message during the delay does nothing.
					if (!ntfChainActive)
						DelayedAction(0.5f, () => PopNotification(btnChainNotification));

					ntfChainActive = true;

					break;

				case Message.ShopNotification:

					if (!ntfShopActive)
						DelayedAction(0.5f, () => PopNotification(btnShopNotification));

					ntfShopActive = true;

					break;

				case Message.DailyNotification:

					if (!ntfDailyActive)
						DelayedAction(0.5f, () => PopNotification(btnDailyNotification));

					ntfDailyActive = true;

					break;

				case Message.QuestStateChanged:

					// The two quest cases pop the badge at once, without the 0.5 s delay the other
					// badges use.
					if (parameters.Get<DataQuest>(0).State == QuestState.Completed && !ntfQuestsActive)
					{
						PopNotification(btnQuestsNotification);
						ntfQuestsActive = true;
					}

					break;

				case Message.QuestsNotification:

					if (!ntfQuestsActive)
					{
						PopNotification(btnQuestsNotification);
						ntfQuestsActive = true;
					}

					break;

				case Message.TutorialStepComplete:

					// The completed step arrives as a long. Step 7 shows the shop after 1.8 s,
					// step 10 shows crops, and step 12 shows chain, quests and daily and moves
					// settings to y 250.
					long completedStep = parameters.Get<long>(0);

					switch (completedStep)
					{
						case 7:

							DelayedAction(1.8f, () => btnShop.gameObject.SetActive(true));

							break;

						case 10:

							btnCrops.gameObject.SetActive(true);

							break;

						case 12:

							btnChain.gameObject.SetActive(true);
							btnQuests.gameObject.SetActive(true);
							btnSettings.GetComponent<RectTransform>().anchoredPosition = new Vector2(-20f, 250f);
							btnDaily.gameObject.SetActive(true);

							break;

						default:
							break;
					}

					break;

				case Message.AllSlotsHarvested:

					break;
			}
		}

		/// <summary>
		/// Shows a badge and plays the notification sound. Callers check and set their own flag.
		/// </summary>
		private void PopNotification(UTView view)
		{
			view.PlayAnimation(UIAnimationEvent.Enable);
			Sounds.Play(soundNotification);
		}

		/// <summary>
		/// Stops the view's cyclic animations, then plays Disable, with no sound.
		/// </summary>
		private void HideNotification(UTView view)
		{
			view.StopCyclicAnimations();
			view.PlayAnimation(UIAnimationEvent.Disable);
		}
	}
}
