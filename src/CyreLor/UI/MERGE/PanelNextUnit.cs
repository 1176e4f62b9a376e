/*
 * A panel showing the current merge unit's slot icon, the next unit's hidden icon with its level
 * caption, and a progress slider. It subscribes to the unit collection's change event in Start and
 * unsubscribes in OnDestroy. Every change refreshes the icons and the slider. Progress is a
 * weighted sum of unit amounts from the current level downward, and each lower level counts half
 * as much as the one above it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CyreLor.UI.MERGE
{
    public class PanelNextUnit : UIBase
    {
        [SerializeField]
        private Image currentUnit;
        [SerializeField]
        private Image nextUnit;
        [SerializeField]
        private TextMeshProUGUI level;
        [SerializeField]
        private Slider progress;

        private DataUnitsMerge dataUnits;

        private void Start()
        {
            dataUnits = ExtensionsBase.GetDatas<DataUnitsMerge>(ReferenceType.Units);
            if(dataUnits != null)
            {
                dataUnits.OnChangedCollection += OnChangeUnits;
                // Refreshes once right away, so the panel shows the current data before any change
                // event arrives.
                OnChangeUnits();
            }
        }

        private void OnDestroy()
        {
            if (dataUnits != null)
            {
                dataUnits.OnChangedCollection -= OnChangeUnits;
            }
        }

        private void OnChangeUnits()
        {
            DataUnitMerge currentData = dataUnits.CurrentUnit;
            currentUnit.gameObject.SetActive(currentData != null);
            nextUnit.gameObject.SetActive(currentData != null);
            // The slider is set before the early returns. With no current unit it shows 0, and
            // with no next unit it shows 1.
            progress.value = Progress;
            if (currentData == null)
            {
                return;
            }
            currentUnit.sprite = ResourcesLoader.Load<Sprite>(currentData.Reference.IconSlot);
            // When the current unit has no next unit, the next icon stays hidden and the caption
            // is not rewritten.
            nextUnit.gameObject.SetActive(currentData.NextUnit != null);
            if (currentData.NextUnit == null)
            {
                return;
            }
            nextUnit.sprite = ResourcesLoader.Load<Sprite>(currentData.NextUnit.Reference.IconHidden);
            level.text = "c_lv".Translate() + currentData.NextUnit.Reference.Level;
        }

        /// <summary>
        /// Goes from the current level down to level 1 and adds each level's Amount times a weight
        /// that starts at 0.5 and halves at each step. Example: current level 2, Amount 1 at level
        /// 2 and 2 at level 1 gives 1*0.5 + 2*0.25 = 1.0.
        /// </summary>
        private float Progress
        {
            get
            {
                DataUnitMerge currentData = dataUnits.CurrentUnit;
                if (currentData == null)
                {
                    return 0f;
                }
                if (currentData.NextUnit == null)
                {
                    return 1f;
                }
                long level = currentData.Reference.Level;
                float divider = 0.5f;
                
                float result = 0;
                for (long current = level; current > 0; current--)
                {
                    DataUnitMerge data = null;
                    dataUnits.ItemsByLevel.TryGetValue(current, out data);
                    result += data.Amount * divider;
                    divider /= 2;
                }
                
                return result;
            }
        }
    }
}
