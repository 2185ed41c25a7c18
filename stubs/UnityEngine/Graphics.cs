// Stands in for the engine's Graphics: drawing calls that do nothing, as nothing is rendered.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
		}

		public static void Blit(Texture source, Material mat)
		{
		}

		public static void Blit(Texture source, Material mat, int pass)
		{
		}
	}
}
