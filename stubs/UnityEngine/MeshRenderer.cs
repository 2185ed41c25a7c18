// Stands in for the engine's MeshRenderer: a Renderer for a mesh; nothing is drawn.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
