using UnityEngine;

namespace CyreLor.UI
{
  public interface IUI
  {
    Page CurrentPage { get; }
  }

  /// <summary>
  /// The UI static: a page request sets the current page and sends SetPage with the same parameters
  /// to every subscriber; every other message goes on to them as it is.
  /// </summary>
  public class UIManager : StaticBehaviour, IUI
  {
    [SerializeField] private Page startPage = Page.Base;

    public override StaticType StaticType => StaticType.UI;

    public Page CurrentPage { get; private set; }

    protected override void Awake()
    {
      base.Awake();
      CurrentPage = startPage;
    }

    public override void Reaction(Message message, params object[] parameters)
    {
      if (message == Message.RequestPage)
      {
        CurrentPage = parameters.Get<Page>(0);
        base.Reaction(Message.SetPage, parameters);
      }
      else base.Reaction(message, parameters);
    }
  }
}
