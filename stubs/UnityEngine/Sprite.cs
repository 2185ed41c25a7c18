// Stands in for the engine's Sprite: a blank placeholder image area (rect, pivot, texture); nothing is drawn.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		private Texture2D m_Texture;
		private Rect m_Rect;
		private Vector2 m_Pivot;
		private float m_PixelsPerUnit = 100f;
		private Vector4 m_Border;

		/// <summary>A blank placeholder sprite over a blank placeholder texture.</summary>
		public Sprite()
		{
			m_Rect = new Rect(0f, 0f, Texture2D.PlaceholderSize, Texture2D.PlaceholderSize);
			m_Pivot = new Vector2(Texture2D.PlaceholderSize * 0.5f, Texture2D.PlaceholderSize * 0.5f);
		}

		/// <summary>The texture; a blank placeholder sprite makes its blank texture when first asked.</summary>
		public Texture2D texture
		{
			get
			{
				if (ReferenceEquals(m_Texture, null))
				{
					m_Texture = new Texture2D((int)m_Rect.width, (int)m_Rect.height);
					m_Texture.name = name;
				}
				return m_Texture;
			}
		}

		public Rect rect { get { return m_Rect; } }
		public Rect textureRect { get { return m_Rect; } }
		public Vector2 textureRectOffset { get { return new Vector2(0f, 0f); } }

		/// <summary>The pivot in pixels from the rect's lower left corner.</summary>
		public Vector2 pivot { get { return m_Pivot; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
		public Vector4 border { get { return m_Border; } }
		public bool packed { get { return false; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return Create(texture, rect, pivot, pixelsPerUnit, 0u);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude)
		{
			return Create(texture, rect, pivot, pixelsPerUnit, extrude, new Vector4(0f, 0f, 0f, 0f));
		}

		/// <summary>The pivot is given normalised to the rect, as the engine takes it.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, Vector4 border)
		{
			if (texture == null)
			{
				return null;
			}
			var sprite = new Sprite();
			sprite.m_Texture = texture;
			sprite.m_Rect = rect;
			sprite.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.m_PixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
			sprite.m_Border = border;
			sprite.name = texture.name;
			return sprite;
		}
	}
}
