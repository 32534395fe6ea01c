// Stand-in for TextMeshPro (TMPro): TextMeshProUGUI keeps the text and size it shows.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : Behaviour
	{
		[SerializeField] private string m_text = "";
		[SerializeField] private float m_fontSize = 36f;
		public string text { get { return m_text; } set { m_text = value; } }
		public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
	}
}
