using UnityEngine;

namespace CyreLor.UI
{
  /// <summary>Base of the UI's behaviours: windows, panels and list items.</summary>
  public class UIBase : MonoBehaviourBase
  {
    private RectTransform rectTransformCached;

    public RectTransform rectTransform => rectTransformCached == null ? rectTransformCached = GetComponent<RectTransform>() : rectTransformCached;
  }
}
