// Stands in for the engine's Rigidbody2D: moving it moves its transform at once; there is no simulation.
namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}

	public class Rigidbody2D : Component
	{
		[SerializeField] private RigidbodyType2D m_BodyType;
		[SerializeField] private float m_GravityScale = 1f;
		[SerializeField] private float m_Mass = 1f;
		[SerializeField] private bool m_Simulated = true;

		public RigidbodyType2D bodyType { get { return m_BodyType; } set { m_BodyType = value; } }

		public bool isKinematic
		{
			get { return m_BodyType == RigidbodyType2D.Kinematic; }
			set { m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public bool simulated { get { return m_Simulated; } set { m_Simulated = value; } }
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }

		public Vector2 position
		{
			get
			{
				var p = transform.position;
				return new Vector2(p.x, p.y);
			}
			set
			{
				var p = transform.position;
				transform.position = new Vector3(value.x, value.y, p.z);
			}
		}

		/// <summary>The rotation about z in degrees.</summary>
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set
			{
				var e = transform.eulerAngles;
				transform.eulerAngles = new Vector3(e.x, e.y, value);
			}
		}

		public void MovePosition(Vector2 position)
		{
			this.position = position;
		}

		public void MoveRotation(float angle)
		{
			rotation = angle;
		}

		public void AddForce(Vector2 force)
		{
		}

		public void Sleep()
		{
		}

		public void WakeUp()
		{
		}
	}
}
