// Stands in for the engine's BoxCollider2D: a rectangle of a size about the collider's offset.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		[SerializeField] private Vector2 m_Size = Vector2.one;

		internal override Vector2 Size { get { return m_Size; } }
	}
}
