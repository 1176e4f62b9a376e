using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
  /// <summary>
  /// One data of a list of objects, shown by its icon, as a toggle of the list's group; when it is
  /// selected it tells the window its data (ItemClick).
  /// </summary>
  public class ItemObjectCrowd : UIBase, IUIItem
  {
    [SerializeField] private Toggle toggle;
    [SerializeField] private Image icon;
    private Data data;

    public int ID { get; set; }
    public UIItemType ItemType => UIItemType.ItemObject;

    public void Initialize(params object[] parameters)
    {
      data = parameters.Get<Data>(0);
      toggle.group = parameters.Get<ToggleGroup>(0);
      icon.sprite = ResourcesLoader.Load<Sprite>(((ReferenceIcon)data.Reference).Icon);
      toggle.onValueChanged.AddListener(on => { if (on) Event(Message.ItemClick, data); });
    }

    /// <summary>Turns its toggle on, or tells the window again when it is on already.</summary>
    public void Select()
    {
      if (toggle.isOn) Event(Message.ItemClick, data);
      else toggle.isOn = true;
    }


    public void DestroySelf() => Destroy(gameObject);
  }
}
