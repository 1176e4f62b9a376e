/*
 * Drives the sun bonus button. Clicking it while the bonus is idle requests the bonus page, and a
 * change handler on the timed sun bonus data switches between active and inactive states. Becoming
 * active plays a sound, starts an icon-flipping coroutine and sets the global tween time scale to
 * 3. Becoming inactive resets the scale to 1, plays another sound, halves the current slot income
 * and requests the result page. While the bonus has time left, each income collection also spawns
 * a drifting copy of the coin image.
 */
namespace CyreLor.UI
{
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;
	using CyreLor.FARM;

	using static ExtensionsBase;
	using static CyreLor.FARM.Extensions;

	public class WindowSun : WindowFarm
	{
		[SerializeField, SoundMixerSelector(SoundMixer.UI)]
		private int soundActivated = -1;
		[SerializeField, SoundMixerSelector(SoundMixer.UI)]
		private int soundDeactivated = -1;

		[SerializeField]
		private Button btnSun;

		[SerializeField]
		private Image sunIcon;

		private DataTimeBonus bonusSun;
		private bool bonusActiveSun;
		/// <summary>
		/// A value of -1 means the timer is idle. Leaving the bonus sets it to 0, and Update then
		/// adds frame time until it passes 10 seconds and returns to -1.
		/// </summary>
		private float bonusSunInactiveTime = -1;

		private bool NormalMode => Farm.Tutorial.Step > 11;

		protected override void Init()
		{
			if (!Application.isPlaying)
				return;

			base.Init();

			_ = NormalMode;

			btnSun.onClick.AddListener(() =>
			{
				if (!bonusActiveSun)
					ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.BonusSun);
			});

			// UpdateSunBonus runs on every change of this entry. Reaction also reads bonusSun, so
			// it depends on Init having run first.
			bonusSun = GetData<DataTimeBonus>(ReferenceType.TimeBonuses, "timeBonuses.sun");
			bonusSun.OnChangedItem += UpdateSunBonus;
		}

		private void UpdateSunBonus()
		{
			// The start-of-bonus work runs once, only on the transition from inactive to active.
			if (bonusSun.Left > 0f)
			{
				if (bonusActiveSun)
					return;

				bonusActiveSun = true;
				Sounds.Play(soundActivated);

				// The coroutine loops only while bonusActiveSun is true, so it ends by itself
				// after the flag is cleared.
				StartCoroutine(ScaleCoroutine());
				DOTween.GlobalTimeScale(3);

				return;
			}

			// The ending work also runs only once, on the active-to-inactive transition. Further
			// changes with no time left do nothing.
			if (bonusActiveSun)
			{
				bonusActiveSun = false;
				bonusSunInactiveTime = 0f;
				Sounds.Play(soundDeactivated);
				DOTween.GlobalTimeScale(1);

				GetDatas<DataSlotsFarm>(ReferenceType.Slots).MultiplyCurrentIncomeTemporarily(0.5d);

				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.SunResult);
			}
		}

		private IEnumerator ScaleCoroutine()
		{
			while (bonusActiveSun)
			{
				// Waits between 2 and 10 seconds; the icon mirrors horizontally while the bonus is
				// on, and resets and stops once it is off.
				yield return new WaitForSeconds(2 + 8.GetRnd());

				if (bonusActiveSun)
					sunIcon.transform.localScale = new Vector3(-sunIcon.transform.localScale.x, sunIcon.transform.localScale.y, 1f);
				else sunIcon.transform.localScale = Vector3.one;
			}
		}

		private void Update()
		{
			if (!Application.isPlaying)
				return;

			if (bonusSunInactiveTime == -1)
				return;

			bonusSunInactiveTime += Time.deltaTime;

			if (bonusSunInactiveTime > 10)
			{
				bonusSunInactiveTime = -1;
			}
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			_ = NormalMode;
		}

		protected override void AfterHide(params object[] parameters)
		{
			base.AfterHide(parameters);
		}

		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);

			switch (message)
			{
				case Message.GardenModeChanged:

					_ = NormalMode;

					break;

				case Message.IncomeCollected:

					if (bonusSun.Left > 0)
						CoinAnimation(parameters.Get<Image>(0));

					break;

				case Message.TutorialStepComplete:

					parameters.Get<long>(0);

					break;
			}
		}

		private void CoinAnimation(Image image)
		{
			// The copy is parented to the sun button with worldPositionStays true, so it keeps its
			// on-screen position, and the original image is hidden. It then tweens over 0.8 s
			// toward a random anchored position built from 150.GetRnd(true) on each axis, with
			// tween time scale 0.33 and InQuad easing, and destroys itself on completion.
			RectTransform icon = UnityEngine.Object.Instantiate(image, btnSun.gameObject.transform, true).rectTransform;
			icon.SetAsFirstSibling();
			image.gameObject.SetActive(false);

			string tween = DOTween.To(() => icon.anchoredPosition, x => icon.anchoredPosition = x, new Vector2(150.GetRnd(true), 150.GetRnd(true)), 0.8f);
			DOTween.SetTimeScale(tween, 0.33f);
			DOTween.SetEase(tween, Ease.InQuad);
			DOTween.OnComplete(tween, () => UnityEngine.Object.Destroy(icon.gameObject));
		}
	}
}
