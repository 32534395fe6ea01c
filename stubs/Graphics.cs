// Stand-in for Unity's sprites, UI.Image and U2D.SpriteAtlas: a sprite is only its name (no pixels).
namespace UnityEngine
{
	public class Sprite : Object
	{
		internal Sprite(string name) { this.name = name; }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}
}

namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
		// A blank sprite carrying the asked name.
		public Sprite GetSprite(string name) { return new Sprite(name); }
	}
}
