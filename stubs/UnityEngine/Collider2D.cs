// Stands in for the engine's Collider2D: a 2D shape's settings and the world rectangle it covers (its bounds), by which a body
// moved raises the trigger messages (Rigidbody2D); there is no other physics.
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

		/// <summary>The world rectangle the shape covers: its size about its offset, scaled with its transform.</summary>
		internal Rect WorldBounds
		{
			get
			{
				var scale = transform.lossyScale;
				var size = Vector2.Scale(Size, new Vector2(Mathf.Abs(scale.x), Mathf.Abs(scale.y)));
				var center = (Vector2)transform.position + Vector2.Scale(m_Offset, scale);
				return new Rect(center - size * 0.5f, size);
			}
		}

		/// <summary>The shape's size; a plain collider covers no area.</summary>
		internal virtual Vector2 Size { get { return Vector2.zero; } }
	}
}
