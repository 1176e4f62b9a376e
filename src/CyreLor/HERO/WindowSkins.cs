/*
 * Shows the hero skins as a scrollable, selectable list with purchase and unlock controls, and
 * runs a once-a-day ad step when closed. On each show it builds one item per hero unit (only the
 * first time), re-sorts the units so available ones come first, and selects the current unit. The
 * scroll buttons and the drag snapper move through that sorted order by index. Clicking an item
 * makes its unit the watched one: the window subscribes to its change events, refreshes the name,
 * informer and unlock cost, and re-sorts when the unit's purchase changes.
 */
namespace CyreLor.HERO
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using GDB.UI;
    using CyreLor.UI;
    
    public class WindowSkins : UI.Window
    {
        [SerializeField]
        private RectTransform unlockNowButtonPlacer;
        [SerializeField]
        private DragSnapper dragger;
        [SerializeField]
        private Button purchaseButton;
        [SerializeField]
        private TextMeshProUGUI purchaseCost;
        [SerializeField]
        private RectTransform skinInformerPlacer;

        [SerializeField]
        private RectTransform root;
        [SerializeField]
        private ToggleGroup skinsToggleGroup;
        [SerializeField]
        private TextMeshProUGUI skinNameText;
        [SerializeField]
        private ScrollRect skinsScroller;
        [SerializeField]
        private Button scrollLeftButton;
        [SerializeField]
        private Button scrollRightButton;

        [SpaceAttribute]
        [SerializeField]
        private string dataPurchaseRemoveAdsId = "zalrarel.citygangs.removeads";
        [SerializeField]
        private string getFreeADSDateTimeId = "zalrarel.citygangs.removeadsDate";
        [SerializeField]
        private ReferencePriceAds priceShopCloseAds;
        [SerializeField]
        private string dataPurchaseOfferId = "zalrarel.citygangs.offers.ironman";
        
        /// <summary>
        /// Item views keyed by unit id, built once on the first show.
        /// </summary>
        private Dictionary<string, UI.ItemObjectCrowd> skins;
        private ItemSkinInformer skinInformer;

        private DataUnitsHero dataUnits;
        private DataUnitHero dataToPurchase;
        private DataPurchase dataPurchaseOffer;
        private DataLong lastADSShowDate;
        /// <summary>
        /// Index into dataUnits.Items in its sorted order, which matches both the item siblings and
        /// the drag snapper positions.
        /// </summary>
        private int currentItem;

        protected override void Awake()
        {
            base.Awake();

            // The purchase button is required, while both scroll buttons are optional and checked
            // for null.
            this.purchaseButton.onClick.AddListener(this.OnSkinPurchaseTween);
            if (this.scrollLeftButton != null)
            {
                this.scrollLeftButton.onClick.AddListener(this.OnLeftScrollTween);
            }
            if (this.scrollRightButton != null)
            {
                this.scrollRightButton.onClick.AddListener(this.OnRightScrollTween);
            }

            // The stored day and the offer purchase are looked up once here and reused on every
            // ShowADS.
            this.lastADSShowDate = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, this.getFreeADSDateTimeId);

            dataPurchaseOffer = ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, this.dataPurchaseOfferId);
        }

        private void OnLeftScrollTween()
        {
            if (this.scrollLeftButton != null)
            {
                // The button's scale tween receives the scroll action as its callback, so the move
                // runs through the tween.
                this.scrollLeftButton.transform.TweenScale(this.OnScrollLeftSkins, TweenMode.PingPong);
            }
        }

        private void OnRightScrollTween()
        {
            if (this.scrollRightButton != null)
            {
                this.scrollRightButton.transform.TweenScale(this.OnScrollRightSkins, TweenMode.PingPong);
            }
        }

        private void OnScrollLeftSkins()
        {
            this.currentItem--;
            // The index is clamped at both ends: with 5 skins, scrolling left at 0 stays at 0, and
            // scrolling right at 4 stays at 4.
            if (this.currentItem < 0)
            {
                this.currentItem = 0;
            }
            this.dragger.SetItem(this.currentItem);
            // Selection goes through the item view of the unit now at that index, which keeps the
            // selection and the snapper in step.
            this.skins[dataUnits.Items[this.currentItem].Id].Select();
        }

        private void OnScrollRightSkins()
        {
            this.currentItem++;
            if (this.currentItem > this.skins.Count - 1)
            {
                this.currentItem = this.skins.Count - 1;
            }
            this.dragger.SetItem(this.currentItem);
            this.skins[dataUnits.Items[this.currentItem].Id].Select();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            if (this.dataUnits == null)
            {
                this.dataUnits = ExtensionsBase.GetDatas<DataUnitsHero>(ReferenceType.Units);
            }

            if (this.skins == null)
            {
                this.skins = new Dictionary<string, UI.ItemObjectCrowd>();

                var items = this.dataUnits.Items;
                foreach (DataUnitHero item in items)
                {
                    var skinItem = ExtensionMethods.Create<UI.ItemObjectCrowd>(UIItemType.ItemObject, this.root, item, this.skinsToggleGroup);
                    if (item.Current && this.skinNameText != null)
                    {
                        this.skinNameText.text = item.Reference.Name.Translate();
                    }
                    this.skins.Add(item.Id, skinItem);
                }
                // Items are created only on the first show, so later shows reuse them and only
                // reorder.
                this.dragger.ItemCount = this.skins.Count;
            }

            this.UpdateItemsOrders();

            if (this.skins.Count > 0)
            {
                // The current unit is looked up after the sort, since its index may have moved. If
                // no unit is current, currentItem keeps its previous value.
                for (int c = 0; c < this.dataUnits.Items.Count; c++)
                {
                    var data = (DataUnitHero)this.dataUnits.Items[c];
                    if (data.Current)
                    {
                        this.currentItem = c;
                        this.skins[data.Id].Select();
                        break;
                    }
                }

                this.dragger.SetItem(this.currentItem);
            }
        }

        private void UpdateItemsOrders()
        {
            var units = this.dataUnits.Items;
            // Sorts the shared Items list in place. Available units go before unavailable ones,
            // and within each group a lower Order comes first. For example, an unavailable unit
            // with Order 1 lands after an available one with Order 5.
            units.Sort((one, two) =>
            {
                if (((DataUnitHero)two).Available(this.Payer))
                {
                    if (((DataUnitHero)one).Available(this.Payer))
                    {
                        return one.Reference.Order.CompareTo(two.Reference.Order);
                    }
                    return 1;
                }
                else if (((DataUnitHero)one).Available(this.Payer))
                {
                    return -1;
                }
                return one.Reference.Order.CompareTo(two.Reference.Order);
            });

            for (int c = 0; c < units.Count; c++)
            {
                // Setting the sibling order makes the visible layout follow the sorted list.
                this.skins[units[c].Id].gameObject.transform.SetSiblingIndex(c);
            }
            // The unit being watched keeps its place in the new order.
            if (this.dataToPurchase != null) this.currentItem = units.IndexOf(this.dataToPurchase);
        }

        private void OnSkinPurchaseTween()
        {
            this.purchaseButton.transform.TweenScale(this.OnSkinPurchase, TweenMode.PingPong);
        }

        private void OnSkinPurchase()
        {
            if (this.dataToPurchase != null)
            {
                this.dataToPurchase.DataPurchase.Buy();
            }
        }

        private void ShowADS()
        {
            // Limits this step to one run per day of the year. The day is stored before the
            // ownership check, so owners of either purchase still use up the day.
            if (DateTime.Now.DayOfYear == this.lastADSShowDate.Value)
            {
                return;
            }

            this.lastADSShowDate.Set(DateTime.Now.DayOfYear);

            // Nothing more happens once the ad removal or the offer purchase has been bought.
            if (ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, this.dataPurchaseRemoveAdsId).Count > 0 || this.dataPurchaseOffer.Count > 0)
            {
                return;
            }

            this.priceShopCloseAds.Pay(this.Payer, this.OnPayAds);
        }

        private void OnPayAds(bool result)
        {
            // Opens the ad removal page whatever the pay result.
            ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.RemoveAds);
        }

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);

            this.ShowADS();
        }

        private void UpdateInfo()
        {
            if (this.dataToPurchase != null)
            {
                if (skinNameText != null)
                {
                    skinNameText.text = this.dataToPurchase.Reference.Name.Translate();
                }

                if (skinInformer != null)
                {
                    this.skinInformer.UpdateItem(dataToPurchase);
                }
                else
                {
                    this.skinInformer = ExtensionMethods.Create<ItemSkinInformer>(UIItemType.ItemSkinInformer, skinInformerPlacer, this.dataToPurchase);
                }

                if (!this.dataToPurchase.Available(this.Payer))
                {
                    // A locked unit shows the unlock button only when it can be bought, and then
                    // shows its full price.
                    this.unlockNowButtonPlacer.gameObject.SetActive(this.dataToPurchase.DataPurchase != null );
                    if (this.purchaseCost != null && this.dataToPurchase.DataPurchase != null)
                    {
                        this.purchaseCost.text = this.dataToPurchase.DataPurchase.FullPrice.Translate();
                    }
                }
                else
                {
                    this.unlockNowButtonPlacer.gameObject.SetActive(false);
                    // The informer exists at this point because it was either created or updated
                    // above.
                    this.skinInformer.gameObject.SetActive(true);
                }
            }
        }

        private void SetupCurrentPurchase(DataUnitHero unit)
        {
            // Handlers are removed from the previous unit before switching, so only the watched
            // unit refreshes the window and no handler is added twice.
            if (this.dataToPurchase != null)
            {
                if (this.dataToPurchase.DataPurchase != null)
                {
                    this.dataToPurchase.DataPurchase.OnChangedItem -= this.UpdateInfo;
                    this.dataToPurchase.DataPurchase.OnChangedItem -= this.UpdateItemsOrders;
                }
                this.dataToPurchase.OnChangedItem -= this.UpdateInfo;
            }

            this.dataToPurchase = unit;
            if (this.dataToPurchase != null)
            {
                if (this.dataToPurchase.DataPurchase != null)
                {
                    this.dataToPurchase.DataPurchase.OnChangedItem += this.UpdateInfo;
                    // A change to the unit's purchase also re-sorts the list, since buying can
                    // make the unit available and move it.
                    this.dataToPurchase.DataPurchase.OnChangedItem += this.UpdateItemsOrders;
                }
                this.dataToPurchase.OnChangedItem += this.UpdateInfo;

                // Keeps the scroll index on the clicked unit, so the arrows continue from it.
                this.currentItem = this.dataUnits.Items.IndexOf(this.dataToPurchase);
            }
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);

            if (message == Message.ItemClick)
            {
                // Parameter 0 of an item click is the clicked unit. The info is refreshed right
                // away rather than waiting for a change event.
                this.SetupCurrentPurchase(parameters.Get<DataUnitHero>(0));
                this.UpdateInfo();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribes so the watched unit no longer calls back into the destroyed window.
            if (this.dataToPurchase != null)
            {
                if (this.dataToPurchase.DataPurchase != null)
                {
                    this.dataToPurchase.DataPurchase.OnChangedItem -= this.UpdateInfo;
                    this.dataToPurchase.DataPurchase.OnChangedItem -= this.UpdateItemsOrders;
                }
                this.dataToPurchase.OnChangedItem -= this.UpdateInfo;
            }
        }
    }
}
