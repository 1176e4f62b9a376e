/*
 * Shows the icon and translated amount of the data item picked by the getter, and redraws whenever
 * that item raises OnChangedItem. It subscribes in Start and unsubscribes in OnDestroy under the
 * same null checks.
 */
using CyreLor.ATTRIBUTES;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
  public class ItemReferenceUniversalDrawer : UIBase
  {
    [SerializeField] ReferenceGetter getter;
    [SerializeField] Image icon;
    [SerializeField] TextMeshProUGUI text;

    private void Start()
    {
      if (getter != null && getter.Data != null)
      {
        getter.Data.OnChangedItem += OnUpdateData;
        OnUpdateData();
      }
    }

    private void OnUpdateData()
    {
      if (icon != null)
      {
        // The getter's reference is cast to ReferenceIcon, and its Icon path is loaded as a
        // sprite.
        icon.sprite = ResourcesLoader.Load<Sprite>(((ReferenceIcon)getter.Reference).Icon);
      }
      if (text != null)
      {
        text.text = getter.Data.AmountString.Translate();
      }
    }

    private void OnDestroy()
    {
      if (getter != null && getter.Data != null)
      {
        getter.Data.OnChangedItem -= OnUpdateData;
      }
    }

  }
}
