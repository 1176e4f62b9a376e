/*
 * Fills a statistics window each time it is shown. The subtitle shows the player's current level,
 * and each configured key fills one row. A row's label is the translated key, and its value and
 * icon come from the rank system or from stored resource and farm data. The four serialized lists
 * are parallel by index, so keys[i] fills labels[i], values[i] and icons[i], and labels past the
 * key count are switched off. The close button requests the base page.
 */
namespace CyreLor.UI
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;
	using CyreLor.FARM;

	using static ExtensionsBase;

	public class WindowStat : Window
	{
		[SerializeField]
		private List<TextMeshProUGUI> labels = new();
		[SerializeField]
		private List<TextMeshProUGUI> values = new();
		[SerializeField]
		private List<Image> icons = new();
		/// <summary>
		/// Row keys in display order. The labels, values and icons lists need at least as many
		/// entries, or indexing past their end throws. A key that matches no case below still gets
		/// its translated label, but its value and icon are left untouched.
		/// </summary>
		[SerializeField]
		private List<string> keys = new();

		[SerializeField]
		private Button btnClose;

		[SerializeField]
		private TextMeshProUGUI subtitle;

		protected override void Init()
		{
			base.Init();

			// Outside play mode only the base initialization runs, so no click listener is
			// registered in the editor.
			if (!Application.isPlaying)
				return;

			btnClose.onClick.AddListener(() =>
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Base);
			});
		}

		protected override void AfterShow(params object[] parameters)
		{
			if (!Application.isPlaying)
				return;

			base.AfterShow(parameters);

			string lv = "";
			// Tries a per-level localization key first, so level 5 looks up "level_5". If that key
			// is missing, the translated "stuff_level" text is used as a format string with the
			// level number as its first argument.
			if (!Instance<ILocalization>(StaticType.Localization).TryLocalize("level_" + Instance<IRankSystem>(StaticType.RankSystem).Current.Level, out lv))
			{
				lv = string.Format("stuff_level".Translate(), Instance<IRankSystem>(StaticType.RankSystem).Current.Level);
			}

			subtitle.SetText(lv);

			for (int i = 0; i < keys.Count; i++)
			{
				// The label is set before the switch so the time row can overwrite it with the
				// minutes text.
				labels[i].SetText(keys[i].Translate());

				switch (keys[i])
				{
					case "stat_level":

						values[i].SetText(Instance<IRankSystem>(StaticType.RankSystem).Current.Level.ToString());
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_level");

						break;

					case "stat_exp":

						values[i].SetText(GetData<DataResource>(ReferenceType.Resources, "resources.experience").Value.ToString());
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_level");

						break;

					case "stat_harvested":

						values[i].SetText(GetDatas<DataFaculty>(ReferenceType.Farm).MarketCount.ToString());
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_sickle");

						break;

					case "stat_totalGold":

						values[i].SetText(GetData<DataResource>(ReferenceType.Resources, "resources.gold.total").Value.ToFormatNumberFarm(4));
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_gold");

						break;

					case "stat_totalSeeds":

						values[i].SetText(GetData<DataResource>(ReferenceType.Resources, "resources.seeds.total").Value.ToFormatNumberFarm(4));
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_seeds");

						break;

					case "stat_quests":

						values[i].SetText("0");
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_check");

						break;

					case "stat_swipes":

						values[i].SetText(GetDatas<DataFaculty>(ReferenceType.Farm).TotalSwipes.ToString());
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/image_hand_point");

						break;

					case "stat_gifts_sent":

						values[i].SetText("0");
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/Gift");

						break;

						case "stat_gifts_opened":

						values[i].SetText("0");
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/Gift");

						break;

					case "stat_hours":
						// The stored value is truncated to whole seconds. Below 36000 (ten hours)
						// it is shown in whole minutes and the label changes to the minutes text;
						// otherwise it is shown in whole hours. For example, 5400 shows 90 with
						// the minutes label, and 36000 shows 10.
						int seconds = (int)GetData<DataResource>(ReferenceType.Resources, "resources.time").Value;
						bool changedTime = seconds < 36000;
						seconds = changedTime ? seconds / 60 : seconds / 3600;

						values[i].SetText(seconds.ToString());
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_clock");

						if (changedTime)
							labels[i].SetText("stat_minutes".Translate());

						break;

					case "stat_plants":

						values[i].SetText(GetDatas<DataFaculty>(ReferenceType.Farm).OpenedPlants.ToString());
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_card_unlocked");

						break;

					case "stat_lootBoxes":

						values[i].SetText(GetData<DataResource>(ReferenceType.Resources, "resources.boxes").Value.ToString());
						icons[i].overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Shop/image_box_1");

						break;
				}
			}

			// Only the label objects are deactivated; the matching value and icon entries keep
			// their state.
			for (int i = keys.Count; i < labels.Count; i++)
			{
				labels[i].gameObject.SetActive(false);
			}
		}
	}
}
