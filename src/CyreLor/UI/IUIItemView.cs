namespace CyreLor.UI
{
  /// <summary>A list item animated by a view.</summary>
  public interface IUIItemView
  {
    UTTools.UTView View { get; }
  }
}
