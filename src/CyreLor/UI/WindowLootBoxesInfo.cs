/*
 * Fills the loot-box info window on each show. Each rarity row gets a translated name and the
 * plant rarity colour for its index, and each box column gets the weight of the reward at the same
 * index, shown as a percentage. The common and golden boxes come from two configured references.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class WindowLootBoxesInfo : WindowFarm
    {
        [SerializeField] private List<TextMeshProUGUI> commonTexts = new List<TextMeshProUGUI>();
        [SerializeField] private List<TextMeshProUGUI> goldenTexts = new List<TextMeshProUGUI>();
        [SerializeField] private List<TextMeshProUGUI> commonValues = new List<TextMeshProUGUI>();
        [SerializeField] private List<TextMeshProUGUI> goldenValues = new List<TextMeshProUGUI>();
        [SerializeField] private ReferenceGetter lootBoxCommon;
        [SerializeField] private ReferenceGetter lootBoxGolden;

        protected override void AfterShow(params object[] parameters)
        {
            if(!Application.isPlaying) { return; }
            base.AfterShow(parameters);
            // The loop is bounded by commonTexts, so goldenTexts needs at least as many entries.
            for (int i = 0; i < commonTexts.Count; i++)
            {
                // Row i uses key "plantRarity_i", for example "plantRarity_0" for the first row.
                commonTexts[i].SetText(("plantRarity_" + i).Translate());
                goldenTexts[i].SetText(("plantRarity_" + i).Translate());
                // The colour list is indexed by row, so it needs an entry for every row.
                commonTexts[i].color = goldenTexts[i].color = Farm.Plants.Reference.plantRaritiesColors[i];
            }
            
            ReferenceLootBox reference = (ReferenceLootBox)lootBoxCommon.Reference;
            for (int i = 0; i < commonValues.Count; i++)
            {
                // Reward i in the box is treated as the weight for rarity row i. A weight of 60
                // displays "60%" unchanged.
                commonValues[i].SetText(((ReferenceRewardWeight)reference.Rewards.Items[i]).Weight + "%");
                commonValues[i].color = Farm.Plants.Reference.plantRaritiesColors[i];
            }

            reference = (ReferenceLootBox)lootBoxGolden.Reference;
            for (int i = 0; i < goldenValues.Count; i++)
            {
                goldenValues[i].SetText(((ReferenceRewardWeight)reference.Rewards.Items[i]).Weight + "%");
                goldenValues[i].color = Farm.Plants.Reference.plantRaritiesColors[i];
            }
        }

        private enum Rare
        {
            Common, Uncommon, Rare, Legendary
        }
    }
}
