namespace CyreLor
{
  /// <summary>Anything that a static passes its messages on to.</summary>
  public interface ISubscriber
  {
    string Description { get; set; }
    void Reaction(Message message, params object[] parameters);
  }
}
