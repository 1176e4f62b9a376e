namespace CyreLor.HERO
{
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using CyreLor.UI;

    /// <summary>The details of a hero unit: its picture and description.</summary>
    public class ItemSkinInformer : UIBase, IUIItem
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private TextMeshProUGUI description;

        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemSkinInformer;

        private DataUnitHero unit;

        /// <summary>Takes the unit; called again with no parameters, it redraws it.</summary>
        public void Initialize(params object[] parameters) => UpdateItem(parameters.Get<DataUnitHero>(0) ?? unit);

        public void UpdateItem(DataUnitHero unit)
        {
            this.unit = unit;
            icon.sprite = ResourcesLoader.Load<Sprite>(unit.Reference.Icon);
            description.text = unit.Reference.Description.Translate();
        }


        public void DestroySelf() => Destroy(gameObject);
    }
}
