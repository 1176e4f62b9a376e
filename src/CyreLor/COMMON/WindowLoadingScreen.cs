using CyreLor.UI;
using TMPro;
using UnityEngine;

namespace CyreLor.COMMON
{
  /// <summary>
  /// The screen shown while the game starts: it waits its duration, reporting the progress each
  /// frame, and then goes on to the first page.
  /// </summary>
  public abstract class WindowLoadingScreen : Window
  {
    [SerializeField] private float duration = 2f;
    [SerializeField] protected TextMeshProUGUI percentText;
    [SerializeField] protected string dataPrivacyBoolId = "bools.privacyPolicy";

    protected DataBool dataPrivacyPolicy;
    protected Page startPage = Page.Base;
    private float elapsed;
    private bool done;

    private void Update()
    {
      if (done) return;
      elapsed += Time.deltaTime;
      float progress = Mathf.Clamp01(elapsed / duration);
      LoadingProgress(progress);
      if (progress < 1) return;
      done = true;
      ToNext();
    }

    protected abstract void LoadingProgress(float progress);

    /// <summary>Requests the page that follows the loading.</summary>
    protected abstract void ToNext();
  }
}
