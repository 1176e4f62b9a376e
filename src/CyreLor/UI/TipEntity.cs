/*
 * An asset, created from the "Entity/TipItem" menu, that holds one tip's data: id, title, reading
 * time, icon, description, type, UI item type and level. Name returns the asset's Unity object
 * name, not the title. Description and ItemType can only be read.
 */
using UnityEngine;

namespace CyreLor.UI
{
    [CreateAssetMenu(menuName = "Entity/TipItem")]
    public class TipEntity : ScriptableObject, ITipEntity
    {
    #region Serialize
        /// <summary>
        /// Defaults are id -1, 5 seconds of reading time, type None and the ItemTip item type.
        /// </summary>
        [SerializeField] int id = -1;
        [SerializeField] string title = "";
        [SerializeField] float timeToReading = 5;
        [SerializeField] string icon = "";
        [SerializeField] string description = "";
        [SerializeField] TipType type = TipType.None;
        [SerializeField] UIItemType itemType = UIItemType.ItemTip;
        [SerializeField] int level = 0;

        #endregion

        #region Properties

        public float TimeToReading { get => timeToReading; set => timeToReading = value; }
        public int Level { get => level; set => level = value; }
        public int ID { get => id; set => id = value; }
        public TipType Type { get => type; set => type = value; }
        public string Title { get => title; set => title = value; }
        public string Icon { get => icon; set => icon = value; }
        public string Name => name;
        public string Description => description;
        public UIItemType ItemType => itemType;

        #endregion
    }
}
