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

        public void Initialize(params object[] parameters) => UpdateItem(parameters.Get<DataUnitHero>(0));

        public void UpdateItem(DataUnitHero unit)
        {
            icon.sprite = ResourcesLoader.Load<Sprite>(unit.Reference.Icon);
            description.text = unit.Reference.Description.Translate();
        }


        public void DestroySelf() => Destroy(gameObject);
    }
}
