// Stand-in for TextMesh Pro (namespace TMPro; plain stand-in, not the real package): the text components keep the
// text given by SetText or text; nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] protected string m_text = "";

		public string text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public void SetText(string sourceText) { m_text = sourceText; }
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TextMeshPro : TMP_Text { }
}
