using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI
{
  /// <summary>
  /// A window of the UI static: shows itself when a SetPage names one of its pages and hides
  /// otherwise. Init runs once; AfterShow on each show and AfterHide when a shown window is hidden.
  /// </summary>
  public class Window : UIBase, ISubscriber
  {
    [SerializeField] protected List<Page> pages = new List<Page>();
    [SerializeField] protected Page defaultPageOnClose = Page.Base;
    protected Page pageOnClose = Page.Base;
    private bool initialized;
    private bool shown;

    public virtual string Description { get => "[Window] " + name; set => name = value; }

    protected virtual void Awake()
    {
      pageOnClose = defaultPageOnClose;
      UI.AddSubscriber(this);
    }

    protected virtual void Start()
    {
      InitOnce();
    }

    protected virtual void OnDestroy()
    {
      UI.RemoveSubscriber(this);
    }

    public virtual void Reaction(Message message, params object[] parameters)
    {
      if (message != Message.SetPage) return;
      bool show = pages.Contains(parameters.Get<Page>(0));
      // The second page, when given, is where Close returns to.
      if (show) pageOnClose = parameters.Get<Page>(1) != Page.Base ? parameters.Get<Page>(1) : defaultPageOnClose;
      Show(show, parameters);
    }

    public void Show(bool show, params object[] parameters)
    {
      // Active in the scene is not shown: a window must be active to wake, so only a show counts.
      bool wasShown = shown;
      shown = show;
      gameObject.SetActive(show);
      if (show)
      {
        InitOnce();
        AfterShow(parameters);
      }
      else if (wasShown) AfterHide(parameters);
    }

    /// <summary>Requests the page to return to, after the delay.</summary>
    public void Close(float delay = 0)
    {
      var page = pageOnClose;
      if (delay <= 0) UI.Reaction(Message.RequestPage, page);
      else DelayedAction(delay, () => UI.Reaction(Message.RequestPage, page));
    }

    private void InitOnce()
    {
      if (initialized) return;
      initialized = true;
      Init();
    }

    protected virtual void Init() { }

    protected virtual void AfterShow(params object[] parameters) { }

    protected virtual void AfterHide(params object[] parameters) { }

    /// <summary>One item of the type per data of the collection, under the parent, numbered in order.</summary>
    protected List<T> DrawItems<T>(RectTransform parent, DataCollection collection, UIItemType type) where T : class, IUIItem
    {
      return DrawItems<T>(parent, collection.Items, type);
    }

    /// <summary>One item of the type per reference of the collection, under the parent, numbered in order.</summary>
    protected List<T> DrawItems<T>(RectTransform parent, ReferenceCollection collection, UIItemType type) where T : class, IUIItem
    {
      return DrawItems<T>(parent, collection.Items, type);
    }

    private static List<T> DrawItems<T>(RectTransform parent, System.Collections.IEnumerable source, UIItemType type) where T : class, IUIItem
    {
      var result = new List<T>();
      foreach (var value in source)
      {
        var item = type.Create<T>(parent, value, result.Count);
        if (item == null) continue;
        item.ID = result.Count;
        result.Add(item);
      }
      return result;
    }
  }
}
