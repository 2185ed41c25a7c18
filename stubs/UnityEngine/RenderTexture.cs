// Stands in for the engine's RenderTexture: a sized render target that nothing is ever drawn into.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		private bool created;

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
		}

		public int depth { get; set; }
		public static RenderTexture active { get; set; }

		public bool Create()
		{
			created = true;
			return true;
		}

		public bool IsCreated()
		{
			return created;
		}

		public void Release()
		{
			created = false;
		}

		public void DiscardContents()
		{
		}

		public static RenderTexture GetTemporary(int width, int height)
		{
			return GetTemporary(width, height, 0);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			// Always a new texture here, where Unity may hand back a pooled one.
			var texture = new RenderTexture(width, height, depthBuffer);
			texture.Create();
			return texture;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null)
			{
				temp.Release();
			}
		}
	}
}
