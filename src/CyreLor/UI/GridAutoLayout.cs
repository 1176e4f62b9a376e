/*
 * Makes a GridLayoutGroup's cells square one frame after Start, once the RectTransform has its
 * laid-out size. The side length comes from the width, shared among constraintCount columns less
 * their share of the spacing. When maxRows is positive it is also worked out from the height over
 * maxRows, and the smaller value wins.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
  [ExecuteInEditMode]
  public class GridAutoLayout : MonoBehaviour
  {
    [SerializeField] GridLayoutGroup gridLayout;
    /// <summary>
    /// -1 or any value up to 0 sizes cells from the width alone.
    /// </summary>
    [SerializeField] int maxRows = -1;

    private void Start()
    {
      StartCoroutine(SetSize());
    }

    private System.Collections.IEnumerator SetSize()
    {
      yield return null;
      RectTransform rect = (RectTransform)gridLayout.transform;
      float hor = gridLayout.padding.right + gridLayout.padding.left;
      hor *= 2;
      // Example: width 1000, padding 10 and 10 (hor 40), constraintCount 4, spacing 20 gives 960 /
      // 4 - (20 / 4) * 3 = 240 - 15 = 225.
      float widthSize = ((rect.rect.width - hor) / gridLayout.constraintCount) - ((gridLayout.spacing.x / gridLayout.constraintCount) * (gridLayout.constraintCount - 1));
      float size = widthSize;
      if (maxRows > 0)
      {
        float vert = gridLayout.padding.top + gridLayout.padding.bottom;
        float heightSize = ((rect.rect.height - vert) / maxRows) - ((gridLayout.spacing.y / maxRows) * (maxRows - 1));
        size = Mathf.Min(widthSize, heightSize);
      }
      Vector2 newSize = new Vector2(size, size);
      gridLayout.cellSize = newSize;
    }
  }
}
