/*
 * Drives the farm quest window: up to three active-quest tiles plus a nine-step rainbow track.
 * Each collected quest advances the track up to nine. When the track is full, the rainbow button
 * resets it to zero and buys the timed rainbow bonus. A once-per-second timer runs the farm's
 * quest check and refreshes the bonus text. Data change events keep the track and timer text
 * current between ticks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class WindowQuestsFarm : WindowFarm
    {
        [SerializeField] private UTTools.UTView farmer;
        [SerializeField] private UTTools.UTView cat;
        [SerializeField] private UTTools.UTView dog;
        [SerializeField] private RectTransform itemsParent;
        [SerializeField] private TMPro.TextMeshProUGUI rainbowText;
        [SerializeField] private TMPro.TextMeshProUGUI rainbowTitle;
        [SerializeField] private Image rainbowBgr;
        [SerializeField] private ReferenceGetter longRainbow;
        [SerializeField] private ReferenceGetter bonusRainbow;
        [SerializeField] private Button rainbowButton;
        [SerializeField] private UTTools.UTView rainbowButtonView;
        [SerializeField] private List<Image> checkers = new List<Image>();

        private List<IUIItem> items = new List<IUIItem>();

        protected override void Init()
        {
            if(!Application.isPlaying)
                return;
            base.Init();
            // Starts the one-second tick as soon as the window initializes, whether or not it is
            // currently shown.
            InvokeRepeating("Update1s", 0, 1);
            cat.PlayAnimation(UTTools.UIAnimationEvent.Open);
            dog.PlayAnimation(UTTools.UIAnimationEvent.Open);
            // These subscriptions let data changes redraw the track and timer without waiting for
            // a show or tick.
            longRainbow.Data.OnChangedItem += UpdateRainbowItems;
            bonusRainbow.Data.OnChangedItem += UpdateTimer;
            // Value greater than 8 means all nine steps are filled.
            rainbowButton.interactable = longRainbow.GetData<DataLong>().Value > 8;
            rainbowButton.onClick.AddListener(() => {
                // Resetting the counter before buying the bonus starts a new nine-step cycle.
                longRainbow.GetData<DataLong>().Set(0);
                bonusRainbow.GetData<DataTimeBonus>().Buy(Payer, false);
                UpdateTimer();
            });

            UpdateRainbowItems();
        }

        private void UpdateTimer()
        {
            // While the bonus has time left, the text switches to the active state and the title
            // shows the remaining time instead of the static title.
            rainbowText.SetText(bonusRainbow.GetData<DataTimeBonus>().Left.current > 0 ? "quests_rainbow_active".Translate() : "quests_rainbow_text".Translate());
            rainbowTitle.SetText(bonusRainbow.GetData<DataTimeBonus>().Left.current > 0 ? ((int)bonusRainbow.GetData<DataTimeBonus>().Left.current).GetTimeString(4, true, false, false, false, false, false) : "quests_rainbow_title".Translate());
        }

        private void UpdateRainbowItems()
        {
            DataLong data = longRainbow.GetData<DataLong>();
            // Checker i is filled when Value exceeds i, so Value 3 fills checkers 0, 1 and 2 and
            // dims the rest to 0.12 alpha. Exactly nine checkers are expected.
            for (int i = 0; i < 9; i++)
            {
                checkers[i].color = data.Value > i ? new Color(62f / 255f, 188f / 255f, 73f / 255f) : new Color(236f / 255f, 229f / 255f, 213f / 255f);
                Image checkerIcon = checkers[i].rectTransform.GetChild(0).GetComponent<Image>();
                checkerIcon.color = UTTools.UTToolBox.SetAlpha(checkerIcon.color, (data.Value > i ? 1f : 0.12f));
            }
            rainbowButton.interactable = data.Value > 8;
            rainbowBgr.color = data.Value > 8 ? new Color(62f / 255f, 188f / 255f, 73f / 255f) : new Color(236f / 255f, 229f / 255f, 213f / 255f);

            // Starts the open animation only if it is not already playing, so repeated refreshes
            // do not restart it.
            if(data.Value > 8 && !rainbowButtonView.GetSet(UTTools.UIAnimationEvent.Open).isPlaying)
                rainbowButtonView.PlayAnimation(UTTools.UIAnimationEvent.Open);
            else if(data.Value < 9)
                rainbowButtonView.StopCyclicAnimations();
        }

        protected override void AfterShow(params object[] parameters)
        {
            if(!Application.isPlaying)
                return;
            base.AfterShow(parameters);

            IUIItem item = null;
            // At most three quests are shown, even when more are active.
            for (int i = 0; i < UnityEngine.Mathf.Min(Farm.Quests.ActiveItems.Count, 3); i++)
            {
                if(items.Count > i)
                {
                    item = items[i];
                    item.Initialize(i, Farm.Quests.GetItem<CyreLor.FARM.DataQuestFarm>(Farm.Quests.ActiveItems[i]));

                }
                else
                {
                    // A newly created item gets its place number and takes the active quest at that
                    // place itself; items reused on later shows are given their quest here.
                    item = UIItemType.ItemQuest.Create(itemsParent, i);
                    ((CyreLor.UI.FARM.ItemQuest)item).OnQuestCollected += OnQuestCollected;
                    items.Add(item);
                }
            }
        }

        private void OnQuestCollected()
        {
            DataLong rainbow = longRainbow.GetData<DataLong>();
            // Caps the track at nine, so quests collected while it is full add nothing.
            if(rainbow.Value != 9)
                rainbow.Increment();
        }

        private void Update1s()
        {
            // Runs each second even while the window is hidden, since InvokeRepeating is not tied
            // to visibility.
            Farm.QuestsCheck(Payer);
            UpdateTimer();
        }
    }
}
