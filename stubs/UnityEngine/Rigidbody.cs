// Stands in for the engine's Rigidbody: holds its velocities and settings; moving it moves its transform at once; there is no simulation.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[SerializeField] private float m_Mass = 1f;
		[SerializeField] private float m_Drag;
		[SerializeField] private float m_AngularDrag = 0.05f;
		[SerializeField] private bool m_UseGravity = true;
		[SerializeField] private bool m_IsKinematic;

		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rotation)
		{
			transform.rotation = rotation;
		}

		/// <summary>
		/// Forces and torques are ignored and velocity never changes here, unlike Unity, where the
		/// physics step applies them.
		/// </summary>
		public void AddForce(Vector3 force)
		{
		}

		public void AddTorque(Vector3 torque)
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
