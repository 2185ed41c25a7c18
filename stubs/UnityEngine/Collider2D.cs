// Stands in for the engine's Collider2D: a 2D shape's settings; there is no physics here, so it never touches anything.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		[SerializeField] private bool m_IsTrigger;
		[SerializeField] private Vector2 m_Offset;

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

		public Rigidbody2D attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody2D>(); }
		}

		/// <summary>A plain distance test between the colliders' positions would be guesswork; with no physics it is false.</summary>
		public bool IsTouching(Collider2D collider)
		{
			return false;
		}

		public bool OverlapPoint(Vector2 point)
		{
			return false;
		}
	}
}
