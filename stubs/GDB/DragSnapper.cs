// Stand-in for GDB.UI's DragSnapper (a scroll view that snaps to one of its items): it keeps the
// number of items and scrolls the ScrollRect it sits on to the item it is set to (not the real
// library; nothing is dragged here).
using UnityEngine;
using UnityEngine.UI;

namespace GDB.UI
{
  public class DragSnapper : MonoBehaviour
  {
    public int ItemCount { get; set; }

    /// <summary>Scrolls horizontally to the item: the first at 0, the last at 1.</summary>
    public void SetItem(int index)
    {
      var scrollRect = GetComponent<ScrollRect>();
      if (scrollRect != null && ItemCount > 1) scrollRect.normalizedPosition = new Vector2((float)index / (ItemCount - 1), 0);
    }
  }
}
