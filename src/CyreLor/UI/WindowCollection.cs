/*
 * After the window is shown, checks that the parent and the three type settings are all set, and
 * otherwise logs an error and stops. On the first valid show it draws one item per entry of either
 * the data collection or the reference collection for referenceType. On later shows it
 * re-initializes the existing items with no parameters.
 */
using CyreLor.ATTRIBUTES;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI
{
  public class WindowCollection : Window
  {
    [SerializeField] private RectTransform itemsParent;
    [SerializeField] CollectionType collectionType = CollectionType.Datas;
    [SerializeField] UIItemType itemType = UIItemType.None;
    [SerializeField] protected ReferenceType referenceType = ReferenceType.None;
    protected List<IUIItem> items;

    protected override void AfterShow(params object[] parameters)
    {
      base.AfterShow(parameters);

      if (itemsParent == null)
      {
        Debug.LogError("Items Parent is NULL", this);
        return;
      }
      if (referenceType == ReferenceType.None)
      {
        Debug.LogError("referenceType == ReferenceType.None", this);
        return;
      }
      if (collectionType == CollectionType.None)
      {
        Debug.LogError("collectionType == CollectionType.None", this);
        return;
      }
      if (itemType == UIItemType.None)
      {
        Debug.LogError("itemType == UIItemType.None", this);
        return;
      }
      UpdateAll();
    }

    protected void UpdateAll()
    {
      // Items are created only once. After that they are only refreshed, so the number of drawn
      // items stays as it was on the first show.
      if (items == null)
      {
        switch (collectionType)
        {
          // Datas draws from the profile's data collection and Refs from the reference collection;
          // any other value draws nothing.
          case CollectionType.Datas:
            Debug.LogError("DRAW DATAS");
            items = DrawItems<IUIItem>(itemsParent, GetDatas<DataCollection>(referenceType), itemType);
            break;
          case CollectionType.Refs:
            Debug.LogError("DRAW REFS");
            items = DrawItems<IUIItem>(itemsParent, GetRefs<ReferenceCollection>(referenceType), itemType);
            break;
        }
      }
      else
      {
        foreach (var item in items)
        {
          item.Initialize();
        }
      }
    }
  }
}
