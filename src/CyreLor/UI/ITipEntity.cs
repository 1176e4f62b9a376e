namespace CyreLor.UI
{
    /// <summary>
    /// A tip's data asset, such as TipEntity.
    /// </summary>
    public interface ITipEntity
    {
    }

    /// <summary>
    /// Kinds of tips; None until set in the asset.
    /// </summary>
    public enum TipType
    {
        None
    }
}
