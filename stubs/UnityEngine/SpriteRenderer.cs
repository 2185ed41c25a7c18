// Stands in for the engine's SpriteRenderer: holds the sprite and tint; nothing is drawn.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);
		[SerializeField] private bool m_FlipX;
		[SerializeField] private bool m_FlipY;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
		public bool flipY { get { return m_FlipY; } set { m_FlipY = value; } }
	}
}
