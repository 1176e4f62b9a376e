/*
 * A main menu window. The start button sends the ToBattle event. The build button plays a
 * ping-pong scale tween and hands the tower upgrade, paid by Payer, to that tween. UpdateData
 * finds the gold resource and the tower data the first time it runs and subscribes to their
 * OnChangedItem events, so a change to either one refreshes the menu. While the tower is below
 * max, the menu shows either the build button with its cost or a caption with the missing amount.
 * An UpdateDaily message compares today's day of year with a stored value. OnDestroy removes the
 * two subscriptions.
 */
using System;
using CyreLor.EXTENSION;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

namespace CyreLor.ANIMAL
{
    public class WindowMainMenuFlappyHero : Window
    {
        [SerializeField]
        private string dataADSActionId = "ads.get_gold";

        /// <summary>
        /// Data ids that are looked up through ExtensionsBase.GetData. A wrong id leaves the
        /// matching field null.
        /// </summary>
        [SerializeField]
        private string dataTowerId = "towers.main";

        [SerializeField]
        private string goldResourceID = "resources.gold";

        [SerializeField]
        private string dailyLongsId = "longs.daily";

        [SerializeField]
        private string dailyDatesBeforeId = "longs.daily.days";

        [SerializeField]
        private Button getADSGoldButton;

        [SerializeField]
        private Button gameStart;
        [SerializeField]
        private Button buildButton;

        /// <summary>
        /// Shown in place of the build button when Check(Payer) fails. It holds buildInAmountText
        /// with the missing amount.
        /// </summary>
        [SerializeField]
        private RectTransform buildInCaptionPlacer;

        [SerializeField]
        private TextMeshProUGUI adsAmountText;
        [SerializeField]
        private TextMeshProUGUI buildInAmountText;
        [SerializeField]
        private TextMeshProUGUI buildCostAmountText;


        private void OnStartGameClick()
        {
            UI.Event(Message.ToBattle);
        }

        /// <summary>
        /// OnBuildClick is passed to TweenScale as its callback, so the click itself does not call
        /// Upgrade.
        /// </summary>
        private void OnTweenBuildButton()
        {
            buildButton.transform.TweenScale(OnBuildClick, TweenMode.PingPong, 1);
        }

        private void OnBuildClick()
        {
            // dataTower is only set after UpdateData has run, from Start or AfterShow.
            dataTower.Upgrade(Payer);
        }

        /// <summary>
        /// Loaded on the first UpdateDaily message and then reused.
        /// </summary>
        private DataLong dailyCurrent;
        private DataLong dailyDaysBefore;
        [SerializeField]
        private RateUsHelperHero rateUsHelper;
        DataResource dataGold;
        DataTowerHero dataTower;
        /// <summary>
        /// A listener is added only to a button that is assigned in the inspector.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (buildButton != null) { buildButton.onClick.AddListener(OnTweenBuildButton); }
            
            if (gameStart != null) { gameStart.onClick.AddListener(OnStartGameClick); }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The handlers are removed so that data objects which outlive this window do not call
            // UpdateData on it.
            if (dataTower != null) { dataTower.OnChangedItem -= UpdateData; }
            if (dataGold != null) { dataGold.OnChangedItem -= UpdateData; }
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            // Refreshes the menu each time the window is shown, in addition to the refresh in
            // Start.
            UpdateData();
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            if (message == Message.UpdateDaily)
            {
                if (dailyCurrent == null) { dailyCurrent = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dailyLongsId); }
                if (dailyDaysBefore == null) { dailyDaysBefore = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dailyDatesBeforeId); }

                // Any other day number than the stored one is a new day, also when DayOfYear has
                // restarted at 1 in January.
                if (System.DateTime.Now.DayOfYear != dailyDaysBefore.Value)
                {
                    // Asks the UI to open the DailyBonus page, passing Page.Base with it.
                    UI.Reaction(Message.RequestPage,Page.DailyBonus, Page.Base);
                }
            }
        }
        protected override void Start()
        {
            base.Start();
            UpdateData();
        }
        private void UpdateData()
        {            
            // A lookup only runs while the field is null, and a subscription is made only on a
            // successful lookup. Repeated calls from Start, AfterShow and the change events
            // therefore add each handler once.
            if (dataGold == null)
            {
                dataGold = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, goldResourceID);

                if (dataGold != null) { dataGold.OnChangedItem += UpdateData; }
            }

            if(dataTower == null)
            {
                dataTower = ExtensionsBase.GetData<DataTowerHero>(ReferenceType.Towers, dataTowerId);
                if (dataTower != null)
                {
                    dataTower.OnChangedItem += UpdateData;
                }
            }

            if(dataTower.Max == false)
            {
                            // Check(Payer) decides whether the current grade's price can be paid
                            // now.
                            if (dataTower.CurrentGrade.Price.Check(Payer))
                            {
                                if (buildCostAmountText != null) { buildCostAmountText.text = dataTower.CurrentGrade.Price.GetAmount(Payer).ToString(); }

                    buildButton.gameObject.SetActive(true);
                    buildInCaptionPlacer.gameObject.SetActive(false);
                }
                else
                { 
                                // Shows the missing amount. For example, a price of 120 with 45
                                // gold shows 75.
                                if (buildInAmountText != null) { buildInAmountText.text = (dataTower.CurrentGrade.Price.GetAmount(Payer) - dataGold.Value).ToString(); }
                    buildButton.gameObject.SetActive(false);
                    buildInCaptionPlacer.gameObject.SetActive(true);
                }
            }
            else
            {
                // At max grade there is nothing left to build, so both the button and the caption
                // are hidden.
                buildButton.gameObject.SetActive(false);
                    buildInCaptionPlacer.gameObject.SetActive(false);
            }
            


            // Runs at the end of every refresh.
            rateUsHelper.Init(Payer);
        }
    }
}
