/*
 * Checks that the auto layout component leaves the grid's cell size alone on the first frame and
 * writes it on the second, once fitted to the width (maxRows -1) and once fitted to four rows of
 * height, with no errors logged.
 */
using CyreLor.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CyreLor.Tests
{
  public class GridAutoLayoutTests
  {
    // Rect 420 x 300, padding left/right 10, top/bottom 20, spacing (8, 6), 4 columns.
    // Width size: (420 - 2 * (10 + 10)) / 4 - 8 * (4 - 1) / 4 = 95 - 6 = 89.
    // Height size: (300 - (20 + 20)) / maxRows - 6 * (maxRows - 1) / maxRows; 4 rows: 65 - 4.5 = 60.5.
    [Theory]
    [InlineData(-1, 89f)]
    [InlineData(4, 60.5f)]
    public void CellSizeIsSetOneFrameAfterStart(int maxRows, float expected)
    {
      EngineHost.Reset();
      var go = new GameObject("grid");
      var grid = go.AddComponent<GridLayoutGroup>();
      ((RectTransform)go.transform).sizeDelta = new Vector2(420, 300);
      grid.padding = new RectOffset(10, 10, 20, 20);
      grid.spacing = new Vector2(8, 6);
      grid.constraintCount = 4;
      var layout = go.AddComponent<GridAutoLayout>();
      // Scene.Set writes fields by name in pairs, so gridLayout and maxRows are in place before
      // the first frame runs the layout's Start.
      Scene.Set(layout, "gridLayout", grid, "maxRows", maxRows);

      EngineHost.Frame(); // Start runs; its coroutine waits one frame
      // 100 by 100 is the grid's default cell size, which still stands because the coroutine has
      // not resumed yet.
      Assert.Equal(new Vector2(100, 100), grid.cellSize);
      EngineHost.Frame();
      Assert.Equal(new Vector2(expected, expected), grid.cellSize);
      Assert.Empty(EngineHost.Errors);
    }
  }
}
