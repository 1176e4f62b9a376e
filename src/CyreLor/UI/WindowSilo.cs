/*
 * Runs the silo upgrade window. Init loads the silo data, subscribes UpdateUI to level purchases,
 * and places one marker per level-up entry along a row. UpdateUI redraws the main icon, the
 * current period, and the upgrade price or maxed state. It re-initializes those markers in the
 * same order. Upgrade plays a sound and buys the next level, and the refresh then comes from the
 * OnLevelBought event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class WindowSilo : Window
    {
        [SerializeField] private Button btnClose;
        [SerializeField] private Button btnUpgrade;
        [SerializeField] private TMPro.TextMeshProUGUI description;
        [SerializeField] private TMPro.TextMeshProUGUI price;
        [SerializeField] private TMPro.TextMeshProUGUI delta;
        [SerializeField] private TMPro.TextMeshProUGUI status;
        [SerializeField] private Image iconPrice;
        [SerializeField] private Image iconMain;
        [SerializeField] private RectTransform levelsParent;
        [SerializeField] [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)] private int soundUpgrade = -1;
        [SerializeField] [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)] private int soundLevelUp = -1;

        private DataSilos silos;
        private ISoundSettings soundSettings;
        private ISoundSettings SoundSettings => soundSettings == null ? soundSettings = this.GetComponent<SoundSettingsSimple>() : soundSettings;
        private List<IUIItemRect> items = new List<IUIItemRect>();
        private CyreLor.FARM.DataFaculty farm;
        private CyreLor.FARM.DataFaculty Farm => farm == null ? farm = ReferenceType.Farm.GetDatas<CyreLor.FARM.DataFaculty>() : farm;

        protected override void Init()
        {
            base.Init();
            if(!Application.isPlaying)
                return;
            silos = ReferenceType.Silos.GetDatas<DataSilos>();
            // This subscription is what refreshes the window after a purchase; Upgrade itself does
            // not call UpdateUI.
            silos.OnLevelBought += UpdateUI;
            btnClose.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Base));
            btnUpgrade.onClick.AddListener(() => Upgrade());
            btnUpgrade.gameObject.SetActive(!silos.MaxLevel);
            // markerIndex counts only level-up entries, so markers are numbered 0.. independently of
            // the full level list.
            int markerIndex = -1;
            IUIItemRect item = null;
            for (int i = 0; i < silos.Items.Count; i++)
            {
                if(((DataSilo)silos.Items[i]).Reference.LevelUp)
                {
                    markerIndex++;
                    item = (IUIItemRect)UIItemType.ItemSilo.Create(levelsParent, items.Count, (DataSilo)silos.Items[i]);
                    // X position spacing grows with markerIndex: e.g. markerIndex 0 at 50, markerIndex 1
                    // at 50 + 150 = 200, markerIndex 2 at 50 + 2*155 = 360.
                    item.Rect.anchoredPosition = new Vector2(50 + (200 - (11 - markerIndex) * 5) * markerIndex, -75);
                    items.Add(item);
                }
            }
        }

        private void UpdateUI()
        {
            // Icon file suffix is the grade plus one, so grade 0 loads "<path>_1".
            iconMain.overrideSprite = ResourcesLoader.Load<Sprite>(silos.Reference.SiloIconsPath + "_" + (silos.CurrentGrade + 1));
            // Scale grows by 0.04 per grade: grade 5 gives 0.6 + 0.2 = 0.8.
            iconMain.transform.localScale = new Vector3(0.6f + silos.CurrentGrade / 25f, 0.6f + silos.CurrentGrade / 25f, 1);
            // Period is multiplied by 60 before formatting as a time string.
            description.SetText(string.Format("silo_text".Translate(), "<color=#00ff00ff>" + (silos.CurrentSilo.Reference.Period * 60).GetTimeString(2, false, false, false, false, false, true) + "</color>"));
            btnUpgrade.gameObject.SetActive(!silos.MaxLevel);
            if(silos.MaxLevel)
            {
                delta.SetText("");
                status.SetText("silo_maxed".Translate());
            }
            else
            {
                delta.SetText("+" + (silos.NextSilo.Reference.Delta * 60).GetTimeString(1, false, false, false, false, false, true));
                // Rank must exceed the current silo level by more than 2, and the price must be
                // affordable. At level 3 that means rank 6 or higher.
                btnUpgrade.interactable = Farm.Rank.Current.Level > silos.CurrentLevel + 2 && silos.NextSilo.Reference.Price.Check(Payer);
                if(Farm.Rank.Current.Level <= silos.CurrentLevel + 2)
                    status.SetText(string.Format("silo_levelRequirement".Translate(), (Farm.Rank.Current.Level + 1)));
                else
                    status.SetText("silo_readyToUpgrade".Translate());

                // Price text is the next silo's cost for this payer, formatted with three as the
                // number argument.
                price.SetText(silos.NextSilo.Reference.Price.GetAmount(Payer).ToFormatNumberFarm(3));
                iconPrice.overrideSprite = ResourcesLoader.Load<Sprite>(silos.NextSilo.Reference.Price.Icon);

                
            }

            int markerIndex = -1;
            for (int i = 0; i < silos.Items.Count; i++)
            {
                if(((DataSilo)silos.Items[i]).Reference.LevelUp)
                {
                    markerIndex++;
                    // Same level-up filter as Init, so markerIndex lines up with the markers
                    // created there.
                    items[markerIndex].Initialize((DataSilo)silos.Items[i], markerIndex);
                }
            }
        }

        private void Upgrade()
        {
            // Level-up steps get their own sound, and other steps use the plain upgrade sound.
            this.Sounds.Play(silos.NextSilo.Reference.LevelUp ? soundLevelUp : soundUpgrade);
            // The purchase result is not checked here; the refresh relies on the OnLevelBought
            // subscription from Init.
            silos.Buy(Payer);
        }

        protected override void AfterShow(params object[] parameters)
        {
            if(!Application.isPlaying)
                return;
            base.AfterShow(parameters);
            UpdateUI();
        }
    }
}
