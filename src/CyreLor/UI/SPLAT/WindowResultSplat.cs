/*
 * A window shown after a level ends. It displays the level number, the moves made and the previous
 * level's duration. The Next button may show an ad and then requests the Base page. Ads are
 * skipped when a remove-ads purchase exists. Otherwise a close counter goes up, and every Nth
 * close triggers the ad price. After a paid ad, the NoAds page opens at most once per day-of-year
 * value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CyreLor.UI.SPLAT
{
    public class WindowResultSplat : Window
    {
        [SerializeField]
        private TextMeshProUGUI title1;
        [SerializeField]
        private TextMeshProUGUI textTop;
        [SerializeField]
        private TextMeshProUGUI valueTime;
        [SerializeField]
        private TextMeshProUGUI valueMoves;
        [SerializeField]
        private Button buttonNext;
        [SerializeField]
        private Button buttonDouble;
        [SerializeField]
        private ReferencePriceAds priceNext;
        [SerializeField]
        private ReferenceGetter dataCheat;
        [SerializeField]
        private string dataPurchaseRemoveAdsId = "cyronor.rollandsplat.removeads";
        [SerializeField]
        private string dataLastADSShowDataId = "longs.time.lastAdsShowData";
        [SerializeField]
        private string dataResourceResultCloseCountId = "resources.resultCloseCount";
        [SerializeField]
        private string dataLongAdsOnEndBattleId = "longs.counter.adsOnEndSession";

        /// <summary>
        /// These three records are assigned in AfterShow, so ShowADS and OnPayAds depend on
        /// AfterShow having run first.
        /// </summary>
        private DataResource dataResourceResultCloseCount;
        private DataLong dataLongAdsOnEndBattle;
        private DataLong dataLastADSShowDate;

        protected override void Awake()
        {
            base.Awake();
            buttonNext.onClick.AddListener(OnNextClick);
            buttonDouble.onClick.AddListener(OnDoubleClick);
        }

        private void OnNextClick()
        {
            // Ads are considered only after level 5 and when the cheat flag is false. The Base
            // page is requested right away either way, without waiting for the ad's outcome.
            if (ExtensionsBase.GetDatas<DataLevels>(ReferenceType.Scenes).Current > 5 && !dataCheat.GetData<DataBool>().Value)
            {
                ShowADS();
            }
            UI.Reaction(Message.RequestPage, Page.Base);
        }

        private void OnDoubleClick()
        {
        }

        private bool ShowADS()
        {
            // Any remove-ads purchase count above zero returns early, before the close counter is
            // incremented.
            long count = ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, dataPurchaseRemoveAdsId).Count;
            if (count > 0)
            {
                return false;
            }
            dataResourceResultCloseCount.Increment(1);
            // Example: if adsOnEndSession is 3, the ad price is paid on close counts 3, 6, 9 and
            // so on.
            if (dataResourceResultCloseCount.Value % dataLongAdsOnEndBattle.Value == 0)
            {
                priceNext.Pay(Payer, OnPayAds, 1);
            }

            return true;
        }

        private void OnPayAds(bool result)
        {
            // The stored value is a day-of-year number, so the NoAds page opens on the first paid
            // ad of each such day, whatever result is passed in.
            if (DateTime.Now.DayOfYear == dataLastADSShowDate.Value)
            {
                return;
            }
            dataLastADSShowDate.Set(DateTime.Now.DayOfYear);
            StaticType.UI.Reaction(Message.RequestPage, Page.NoAds);
        }

        protected override void Init()
        {
            base.Init();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            title1.SetText("main_level".Translate() + " " + ExtensionsBase.GetDatas<DataLevels>(ReferenceType.Scenes).Current);
            dataLastADSShowDate = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dataLastADSShowDataId);
            dataResourceResultCloseCount = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, dataResourceResultCloseCountId);
            dataLongAdsOnEndBattle = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dataLongAdsOnEndBattleId);
            // The moves for the session are read from a fixed longs id instead of a serialized
            // field.
            valueMoves.SetText(ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, "longs.moves.session").Value.ToString());
            // Shows the duration of the previous level, formatted with ToTime.
            valueTime.SetText(ExtensionsBase.GetDatas<DataLevels>(ReferenceType.Scenes).PreviousLevel.Duration.ToTime());
        }
    }
}
