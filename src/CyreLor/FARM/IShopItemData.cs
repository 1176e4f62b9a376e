namespace CyreLor.FARM
{
  /// <summary>An entry of the shop; a confirm page buys it with confirmed set.</summary>
  public interface IShopItemData
  {
    void Buy(IPayer payer, bool confirmed = false);
  }
}
