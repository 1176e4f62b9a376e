// Stand-in for TextMesh Pro's text components (TMPro.TMP_Text, TextMeshProUGUI), not the real
// package: they keep their text, color and font size and draw nothing. See README.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
  public abstract class TMP_Text : MaskableGraphic
  {
    [SerializeField] protected string m_text = "";
    [SerializeField] protected float m_fontSize = 36;
    public virtual string text { get => m_text; set => m_text = value; }
    public float fontSize { get => m_fontSize; set => m_fontSize = value; }
    public void SetText(string sourceText) => text = sourceText;
  }

  public class TextMeshProUGUI : TMP_Text { }
}
