/*
 * Runs the daily-reward window. Init builds one reward tile per entry in the current daily
 * counter's reward list, and UpdateUI later refreshes those tiles by the same index. Claim takes
 * the next reward from the counter, shows a popup chosen by the reward's resource id, and applies
 * the reward to the payer. It then updates the counter's requirement and refreshes the claim
 * button and the tiles. A DailyNotification message also triggers that refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CyreLor.FARM;

namespace CyreLor.UI
{
    public class WindowDaily : WindowFarm
    {
        /// <summary>
        /// Key used to look up this window's counter among the rewards-counter data.
        /// </summary>
        [SerializeField] private string dataCounterId = "rewards.counter.daily";
        [SoundMixerSelector(SoundMixer.UI)][SerializeField] private int soundGet = -1;
        [SerializeField] private Button btnClose;
        [SerializeField] private Button btnClaim;
        [SerializeField] private RectTransform itemsParent;
        [SerializeField] private TMPro.TextMeshProUGUI title2;
        [SerializeField] private TMPro.TextMeshProUGUI textButton;

        private System.Collections.Generic.List<IUIItem> items = new System.Collections.Generic.List<IUIItem>();
        private DataRewardsCounter daily;
        private DataRewardCounter currentDaily;
        /// <summary>
        /// Fetched on first use and cached, so the lookup runs once per window instance.
        /// </summary>
        private DataRewardsCounter Daily => daily == null ? daily = ReferenceType.RewardsCounter.GetDatas<DataRewardsCounter>() : daily;
        private DataRewardCounter CurrentDaily => currentDaily == null ? currentDaily = Daily.GetItem<DataRewardCounter>(dataCounterId) : currentDaily;

        /// <summary>
        /// True while claimed rewards are fewer than the list length: with 30 rewards, Counter 29
        /// still allows a claim and Counter 30 does not.
        /// </summary>
        private bool NextDayExists => CurrentDaily.Counter < CurrentDaily.Reference.Rewards.Items.Count;

        protected override void Init()
        {
            base.Init();
            if(!Application.isPlaying)
                return;
            btnClose.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, CyreLor.UI.Page.Base));
            btnClaim.onClick.AddListener(Claim);
			// Tiles are created once here and only re-initialized afterwards, so UpdateUI's index
			// i must match the reward at the same position.
			IUIItem item = null;
            for (int i = 0; i < CurrentDaily.Reference.Rewards.Items.Count; i++)
			{
				item = UIItemType.ItemDailyBonus.Create(itemsParent, (ReferenceRewardUniversal)CurrentDaily.Reference.Rewards.Items[i], CurrentDaily.Counter);
                items.Add(item);
            }
        }

        protected override void AfterShow(params object[] parameters)
        {
            if(!Application.isPlaying)
                return;
            base.AfterShow(parameters);
            // Month key comes from the local clock, 1 to 12, so March reads "month_3".
            title2.SetText(("month_" + System.DateTime.Now.Month).Translate());
            UpdateUI();
        }

        private void Claim()
        {
            this.Sounds.Play(soundGet);
            ReferenceRewardUniversal reward = CurrentDaily.Get();
            // The first matching substring wins, so an id containing both "gold" and "seeds" gets
            // the gold popup. An id matching none gets no popup but is still applied below.
            if(reward.ResourceId.Contains("timeWarps"))
                StaticType.UI.Reaction(Message.NewPopup, CyreLor.UI.FARM.PopupType.TimeWarp);
            else if(reward.ResourceId.Contains("plant"))
                StaticType.UI.Reaction(Message.NewPopup, CyreLor.UI.FARM.PopupType.Plants, Farm.Plants.GetItem<DataPlant>(reward.ResourceId).Reference.Icon);
            else if(reward.ResourceId.Contains("gold"))
                StaticType.UI.Reaction(Message.NewPopup, CyreLor.UI.FARM.PopupType.Gold, reward.GetAmount(Payer));
            else if(reward.ResourceId.Contains("gems"))
                StaticType.UI.Reaction(Message.NewPopup, CyreLor.UI.FARM.PopupType.Gems, reward.GetAmount(Payer));
            else if(reward.ResourceId.Contains("seeds"))
                StaticType.UI.Reaction(Message.NewPopup, CyreLor.UI.FARM.PopupType.Seeds, reward.GetAmount(Payer));
            else if(reward.ResourceId.Contains("permanent"))
                StaticType.UI.Reaction(Message.NewPopup, CyreLor.UI.FARM.PopupType.Permanent);
            else if(reward.ResourceId.Contains("lootBox"))
                StaticType.UI.Reaction(Message.NewPopup, CyreLor.UI.FARM.PopupType.Box, reward.Amount);
            // The popup is raised before the reward is applied; the amount passed here is the
            // reward's own Amount.
            reward.Do(Payer, null, reward.Amount);
            // Updating the requirement after the claim is what locks the button again until it
            // clears, which UpdateUI reads through Requirement.Left.
            CurrentDaily.Reference.Requirement.Update(Payer);
            UpdateUI();
        }

        private void UpdateUI()
        {
            // Claim is open only when a reward remains and nothing is left on the requirement.
            bool unlocked = NextDayExists && CurrentDaily.Reference.Requirement.Left <= 0;
            // Label key picks "claim" when open, "tomorrow" when a reward remains but is still
            // locked, and "nextMonth" when every reward has been taken.
            textButton.SetText(("daily_button_" + (unlocked ? "claim" : (NextDayExists ? "tomorrow" : "nextMonth"))).Translate());
            btnClaim.interactable = unlocked;            
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Initialize(CurrentDaily.Reference.Rewards.Items[i], CurrentDaily.Counter);
            }
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch(message)
            {
                case Message.DailyNotification:
                    UpdateUI();
                break;
            }
        }
    }
}
