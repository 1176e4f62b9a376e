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

    /// <summary>Takes its data and the list's toggle group; called again with no parameters, it redraws its data.</summary>
    public void Initialize(params object[] parameters)
    {
      if (parameters.Length > 0)
      {
        data = parameters.Get<Data>(0);
        toggle.group = parameters.Get<ToggleGroup>(0);
        toggle.onValueChanged.AddListener(on => { if (on) Event(Message.ItemClick, data); });
      }
      icon.sprite = ResourcesLoader.Load<Sprite>(((ReferenceIcon)data.Reference).Icon);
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
