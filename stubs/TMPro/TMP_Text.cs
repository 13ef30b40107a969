// Stand-in for TextMesh Pro's TMPro.TMP_Text and TextMeshProUGUI (text and colour only; nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		[SerializeField] string m_text = "";

		public string text
		{
			get => m_text;
			set => m_text = value;
		}
	}

	public class TextMeshProUGUI : TMP_Text { }
}
