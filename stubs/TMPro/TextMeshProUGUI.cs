// Stand-in for TextMesh Pro's text components (TMPro.TMP_Text, TextMeshProUGUI), not the real
// package: they keep their text and color and draw nothing. See README.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
  public abstract class TMP_Text : Graphic
  {
    [SerializeField] protected string m_text = "";
    public virtual string text { get => m_text; set => m_text = value; }
    public void SetText(string sourceText) => text = sourceText;
  }

  public class TextMeshProUGUI : TMP_Text { }
}
