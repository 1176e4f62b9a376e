/*
 * A panel that starts hidden and listens on the UI channel. Its button plays a one-cycle ping-pong
 * scale tween and, when the tween ends, sends Subscribe with true to the UI. When a Subscribe
 * message arrives carrying a positive number, a timer hides the panel after that many seconds; a
 * newer message restarts the timer. Start moves the panel to the last sibling so it draws above
 * its siblings.
 */
using System.Collections;
using CyreLor;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
  public class PanelSubscribe : MonoBehaviour, ISubscriber
  {
    [SerializeField] private RectTransform selfRect;
    [SerializeField] private Button subscribeButton;
    /// <summary>
    /// Default of 5 seconds, overwritten by the number in each Subscribe message received.
    /// </summary>
    int length = 5;
    Coroutine showCoroutine;


    private void TweenSubscribeButton()
    {
      subscribeButton.transform.TweenScale(OnSubscribe, TweenMode.PingPong, 1);
    }

    private void OnSubscribe()
    {
      ExtensionsBase.Event(StaticType.UI, Message.Subscribe, true);
    }

    #region ISubscriber

    public virtual string Description { get => "[PanelSubscribe] " + name; set => name = value; }
    public virtual void Reaction(Message message, params object[] parameters)
    {
      if (message == Message.Subscribe)
      {
        length = parameters.Get<int>(0);
        // A zero or negative number leaves any running timer alone.
        if (length > 0)
        {
          if (showCoroutine != null) StopCoroutine(showCoroutine);
          showCoroutine = StartCoroutine(OnShowNoSlotCaption());
        }
      }
    }

    private IEnumerator OnShowNoSlotCaption()
    {
      yield return new WaitForSeconds(length);
      selfRect.gameObject.SetActive(false);
    }

    private void Awake()
    {
      ExtensionsBase.AddSubscriber(StaticType.UI, this);
      selfRect.gameObject.SetActive(false);
      subscribeButton.onClick.AddListener(TweenSubscribeButton);
    }

    private void Start()
    {
      transform.SetAsLastSibling();
    }

    private void OnDestroy()
    {
      ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
    }
    #endregion
  }
}
