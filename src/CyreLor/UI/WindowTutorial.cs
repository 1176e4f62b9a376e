/*
 * Runs the farm tutorial as a polling state machine keyed on Farm.Tutorial.Step, which this class
 * reads but never changes. Two repeating checks start 2 s after Init and run every 0.2 s. Check
 * decides when the current step may be shown, and CheckActive tests the shown step's goal. Page
 * changes, full harvests and seed additions to slot 0 complete other steps directly. Completing a
 * step broadcasts TutorialStepComplete with the current step and clears both state flags.
 */
namespace CyreLor.UI
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;

	using static ExtensionsBase;
	using static CyreLor.FARM.Extensions;
	using CyreLor.FARM;

	public class WindowTutorial : WindowFarm
	{
		[SerializeField]
		private List<string> keys = new List<string>();

		private Page currentPage = Page.Base;

		[SerializeField]
		private Image image;

		[SerializeField]
		private TextMeshProUGUI text;

		[SerializeField]
		private TextMeshProUGUI textSize;

		/// <summary>
		/// active means the step text is shown and its goal is being polled. launched means a show
		/// has been scheduled or done. Check does nothing while either flag is set.
		/// </summary>
		private bool active;
		private bool launched;

		/// <summary>
		/// Only the first shown step appears without delay; later steps wait 1.4 s.
		/// </summary>
		private bool firstTask = true;

		protected override void Init()
		{
			if (!Application.isPlaying)
				return;

			base.Init();

			// InvokeRepeating finds methods by name, so renaming Check or CheckActive stops the
			// polling without a compile error.
			InvokeRepeating("Check", 2f, 0.2f);
			InvokeRepeating("CheckActive", 2f, 0.2f);

			((DataSlotFarm)Farm.Slots.Items[0]).OnSeedsAdded += OnSeedsAdded;
		}

		private void OnSeedsAdded()
		{
			// Step 3 completes as soon as slot 0 holds at least the step's Count of seeds.
			// CheckActive tests the same condition on its next poll.
			if (Farm.Tutorial.Step == 3 && ((DataSlotFarm)Farm.Slots.Items[0]).SeedsCount >= Farm.Tutorial.CurrentStep.Count)
				CompleteStep();
		}

		private void ShowStep()
		{
			firstTask = false;

			image.overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_sickle");
			active = true;

			SetText();
			CheckPage(currentPage);
		}

		/// <summary>
		/// Clearing both flags lets Check schedule the next step on a later poll.
		/// </summary>
		private void CompleteStep()
		{
			ExtensionsBase.Reaction(StaticType.UI, Message.TutorialStepComplete, Farm.Tutorial.Step);
			active = false;
			launched = false;
		}

		/// <summary>
		/// Step is left unchanged, so clearing both flags makes Check show the same step again.
		/// </summary>
		private void BackStep()
		{
			launched = false;
			active = false;
			Farm.Tutorial.CurrentStep.Id.Translate();
		}

		private void CheckPage(Page page)
		{

		}

		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);

			switch (message)
			{
				case Message.SetPage:

					currentPage = parameters.Get<Page>(0);

					CheckPage(currentPage);

					// Steps completed by navigation: 2 by opening Plant, 4 by returning to Base, 8
					// by Shop, 10 by BonusCloud, 12 by BonusSun and 15 by Market. These fire
					// whether or not the step text is active.
					switch (Farm.Tutorial.Step)
					{
						case 2:

							if (parameters.Get<Page>(0) == Page.Plant)
								CompleteStep();

							break;

						case 4:

							if (parameters.Get<Page>(0) == Page.Base)
								CompleteStep();

							break;

						case 8:

							if (parameters.Get<Page>(0) == Page.Shop)
								CompleteStep();

							break;

						case 10:

							if (parameters.Get<Page>(0) == Page.BonusCloud)
								CompleteStep();

							break;

						case 12:

							if (parameters.Get<Page>(0) == Page.BonusSun)
								CompleteStep();

							break;

						case 15:

							if (parameters.Get<Page>(0) == Page.Market)
								CompleteStep();

							break;
					}

					break;

				case Message.AllSlotsHarvested:

					if (Farm.Tutorial.Step == 16)
						CompleteStep();

					break;

				case Message.TranslateAll:

					SetText();

					break;

				case Message.TutorialStepComplete:

					// Once any step above 8 completes, Shop is removed from this window's page
					// list.
					if (parameters.Get<long>(0) > 8)
						pages.Remove(Page.Shop);

					break;
			}
		}

		private void SetText()
		{
			// A positive Count is inserted into the translated text as its first format argument,
			// formatted by ToFormatNumberFarm(3). Both text fields receive the same string.
			if (Farm.Tutorial.CurrentStep.Count > 0)
			{
				text.SetText(string.Format(Farm.Tutorial.CurrentStep.Id.Translate(), Farm.Tutorial.CurrentStep.Count.ToFormatNumberFarm(3)));
				textSize.SetText(string.Format(Farm.Tutorial.CurrentStep.Id.Translate(), Farm.Tutorial.CurrentStep.Count.ToFormatNumberFarm(3)));
			}
			else
			{
				text.SetText(Farm.Tutorial.CurrentStep.Id.Translate());
				textSize.SetText(Farm.Tutorial.CurrentStep.Id.Translate());
			}
		}

		private void Check()
		{
			if (launched || active)
				return;

			switch (Farm.Tutorial.Step)
			{
				// Steps 5 and 10 wait for the base page, and steps 16 and 17 wait for the harvest
				// page. Any other step launches on the first poll.
				case 5:
				case 10:
					launched = Instance<IUI>(StaticType.UI).CurrentPage == Page.Base;
					break;

				case 16:
				case 17:
					launched = Instance<IUI>(StaticType.UI).CurrentPage == Page.Harvest;
					break;

				default:
					launched = true;
					break;
			}

			if (launched)
				DelayedAction(firstTask ? 0f : 1.4f, ShowStep);
		}

		private void CheckActive()
		{
			if (!active)
				return;

			bool complete = false;
			bool back = false;

			// Goals compare farm state with the step's Count. At step 1 with Count 100, gold 99
			// keeps the step active and gold 100 completes it. Step 5 also completes once opened
			// slots reach the next step's Count. Steps 6 and 8 go back when gold falls below the
			// previous step's Count, and step 8 completes only through the Shop page.
			switch (Farm.Tutorial.Step)
			{
				case 0:
					complete = Farm.OpenedSlots == Farm.Tutorial.CurrentStep.Count;
					break;

				case 1:
					complete = Farm.Gold.Value >= Farm.Tutorial.CurrentStep.Count;
					break;

				case 3:
					complete = ((DataSlotFarm)Farm.Slots.Items[0]).SeedsCount >= Farm.Tutorial.CurrentStep.Count;
					break;

				case 5:
					complete = Farm.OpenedSlots >= Farm.Tutorial.NextStep.Count || Farm.Gold.Value >= Farm.Tutorial.CurrentStep.Count;
					break;

				case 6:
					complete = Farm.OpenedSlots >= Farm.Tutorial.CurrentStep.Count;

					if (!complete && Farm.Gold.Value < Farm.Tutorial.PreviousStep.Count)
						back = true;

					break;

				case 7:
					complete = Farm.Gold.Value >= Farm.Tutorial.CurrentStep.Count;
					break;

				case 8:
					complete = false;

					if (!complete && Farm.Gold.Value < Farm.Tutorial.PreviousStep.Count)
						back = true;

					break;

				case 9:
					complete = Farm.Bonuses.GetItem<DataBonusFarm>("pBonus.automation.0").Grade > 0;
					break;

				case 11:
					complete = Farm.Gold.Value >= Farm.Tutorial.CurrentStep.Count;
					break;

				case 13:
					complete = Farm.Gold.Value >= Farm.Tutorial.CurrentStep.Count;
					break;

				case 14:
					complete = Farm.OpenedSlots == Farm.Tutorial.CurrentStep.Count;
					break;
			}

			// Back is handled before complete. In the steps here they never both hold, because
			// back requires complete to be false.
			if (back)
				BackStep();

			if (complete)
				CompleteStep();
		}
	}
}
