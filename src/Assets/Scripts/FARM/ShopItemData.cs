/*
 * Wraps one shop entry behind a single shop item interface: a farm bonus at a given grade, an
 * action, a time warp or a purchase. Each constructor sets Data plus the one property for its
 * kind, and fills in the name, the price, the paying resource and an ID prefixed by kind.
 * Affordability is read live from the resource. Buy runs UI reactions and shop counters first,
 * then hands the purchase to the object of its kind.
 */
namespace CyreLor.FARM
{
    using CyreLor.UI;

    public class ShopItemData : IShopItemData
    {
        /// <summary>
        /// Last affordability seen by JustGotMoney. Every constructor except the purchase one seeds
        /// it with the current value, so an item that is already affordable does not count as newly
        /// affordable.
        /// </summary>
        private bool enoughMoneyPrevious;

        public Data Data { get; }

        public DataTimeWarp TimeWarp { get; private set; }
        public DataAction Action { get; private set; }
        public DataBonusFarm Bonus { get; private set; }
        public ReferenceBonusGrade Grade { get; private set; }
        public DataResource Resource { get; private set; }
        public DataPlant Plant { get; private set; }
        public DataPurchase Purchase { get; private set; }
        public string Name { get; private set; }
        public string ResourceID { get; private set; }
        public ReferencePriceResource Price { get; private set; }
        public string ID { get; private set; }
        public bool EnoughMoney { get { return Price.Amount <= this.Resource.Value; } }
        public bool IsBonus { get { return this.Bonus != null; } }
        public bool IsAction { get { return this.Action != null; } }
        public bool IsTimeWarp { get { return this.TimeWarp != null; } }
        public bool IsPurchase { get { return this.Purchase != null; } }
        /// <summary>
        /// An edge check that changes state on every read. With a price of 100, a balance of 80
        /// gives false; a rise to 120 gives true once; further reads give false until the balance
        /// drops below 100 again.
        /// </summary>
        public bool JustGotMoney 
        {
            get 
            {
                if(this.EnoughMoney && !this.enoughMoneyPrevious)
                {
                    this.enoughMoneyPrevious = true;
                    return true;
                }
                else if(!this.EnoughMoney)
                {
                    this.enoughMoneyPrevious = false;
                }
                return false;
            }
        }
        public string Icon
        {
            get
            {
                string icon = "";
                if (this.IsBonus)
                {
                    icon = this.Bonus.Reference.Icon;
                    // A bonus without its own icon falls back to the icon of the plant in its
                    // attached slot.
                    if (icon.IsNullOrEmpty() && this.Plant != null)
                    {
                        icon = this.Plant.Reference.Icon;
                    }
                }
                else
                {
                    // Items that are not bonuses take the icon from their reference, which must be
                    // a ReferenceIcon.
                    icon = ((ReferenceIcon)this.Data.Reference).Icon;
                }
                return icon;
            }
        }

        public ShopItemData(DataBonusFarm bonus, ReferenceBonusGrade grade)
        {
            this.Data = bonus;
            this.Bonus = bonus;
            this.Grade = grade;
            this.Price = grade.Price;
            this.Name = this.Bonus.Reference.Name;
            if(this.Bonus.Reference.SlotAttachment)
            {
                // A slot-attached bonus finds its plant through a slot id built from its group;
                // for example, group 3 gives "slot.3".
                this.Plant = ExtensionsBase.GetData<DataSlotFarm>(ReferenceType.Slots, "slot." + this.Bonus.Reference.SlotGroup).DataPlant;
            }
            this.ResourceID = grade.Price.ResourceId;
            this.Resource = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, this.ResourceID);
            // The bonus ID joins the reference id and the grade id, so one bonus yields a distinct
            // item for each grade.
            this.ID = bonus.ReferenceId + "_" + grade.Id;

            this.enoughMoneyPrevious = this.EnoughMoney;
        }

        public ShopItemData(DataAction data)
        {
            this.Data = data;
            this.Action = data;
            this.Price = data.Reference.Price;
            this.Name = this.Action.Reference.Name;
            this.Resource = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, data.Reference.Price.ResourceId);
            this.ID = "action_" + data.ReferenceId;

            this.enoughMoneyPrevious = this.EnoughMoney;
        }

        public ShopItemData(DataTimeWarp data)
        {
            this.Data = data;
            this.TimeWarp = data;
            this.Price = data.Reference.Price;
            this.Name = data.Reference.Name;
            this.Resource = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, data.Reference.Price.ResourceId);
            this.ID = "timeWarp_" + data.ReferenceId;

            this.enoughMoneyPrevious = this.EnoughMoney;
        }

        public ShopItemData(DataPurchase data)
        {
            this.Data = data;
            this.Purchase = data;
            // Purchases are priced in real money: the price is built from the reference's base
            // cost, and no Resource is looked up.
            this.Price = new ReferencePriceResource();
            this.Price.Amount = data.Reference.BaseCost;
            this.Price.ResourceId = "resources.money";
            this.Name = data.Reference.Name;
            this.ID = "purchase_" + data.ReferenceId;
        }

        public void Buy(IPayer payer, bool confirmed = false)
        {
            // Gem prices need confirmation first. The confirm page is opened with this item and
            // Buy stops here; a later Buy with confirmed set to true skips this step.
            if(!confirmed && this.Resource != null && this.Resource.ReferenceId == "resources.gems")
            {
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.PurchaseConfirm, Page.Shop, this);
                return;
            }
            
            if(this.Price.ResourceId != "resources.money")
            {
                ExtensionsBase.Reaction(StaticType.UI, Message.NewPopup, UI.FARM.PopupType.Purchase, this.Resource.ReferenceId);
            }
            
            switch(this.Price.ResourceId)
            {
                case "resources.gold":
                    // Spending gold or seeds adds one to a separate shop counter resource for
                    // each.
                    ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.shopGold").Increment(1);
                    break;
                case "resources.seeds":
                    ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.shopSeeds").Increment(1);
                    break;
            }
            
            if(this.IsBonus)
            {
                this.Bonus.Buy(payer);
            }
            else if(this.IsAction)
            {
                this.Action.Buy(payer);
            }
            else if(this.IsTimeWarp)
            {
                this.TimeWarp.Buy(payer);
            }
            else
            {
                // The remaining kind is a purchase, whose Buy takes no payer.
                this.Purchase.Buy();
            }
        }
    }
}
