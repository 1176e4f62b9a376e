namespace CyreLor.UI.FARM
{
  /// <summary>Kinds of popups that a NewPopup message asks for.</summary>
  public enum PopupType { Purchase, TimeWarp, Plants, Gold, Gems, Seeds, Permanent, Box }
}
