// Stands in for the engine's Texture: the size and sampling settings of an image; nothing is drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public Texture()
		{
		}

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public float mipMapBias { get; set; }
		public int anisoLevel { get; set; } = 1;
	}
}
