// Stands in for the engine's Rigidbody2D: moving it moves its transform at once and raises the trigger messages of the
// colliders it moves into or out of; there is no simulation.
using System.Collections.Generic;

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
		// Each of this body's colliders and another collider whose bounds overlapped it, a trigger among the two, at its last move.
		private List<(Collider2D, Collider2D)> m_Overlaps = new List<(Collider2D, Collider2D)>();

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
			UpdateTriggers();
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

		/// <summary>
		/// OnTriggerEnter2D on both objects' scripts for each of this body's colliders and another collider, a trigger among the
		/// two, whose bounds have started to overlap; OnTriggerExit2D for each pair that no longer does (the other turned off
		/// or destroyed too).
		/// </summary>
		private void UpdateTriggers()
		{
			var overlaps = new List<(Collider2D, Collider2D)>();
			var others = FindObjectsOfType<Collider2D>();
			foreach (var own in GetComponentsInChildren<Collider2D>())
			{
				foreach (var other in others)
				{
					if (own.enabled && other.enabled && other.attachedRigidbody != this && (own.isTrigger || other.isTrigger)
						&& own.WorldBounds.Overlaps(other.WorldBounds))
					{
						overlaps.Add((own, other));
					}
				}
			}
			foreach (var pair in m_Overlaps)
			{
				if (!overlaps.Contains(pair))
				{
					Send(pair, "OnTriggerExit2D");
				}
			}
			foreach (var pair in overlaps)
			{
				if (!m_Overlaps.Contains(pair))
				{
					Send(pair, "OnTriggerEnter2D");
				}
			}
			m_Overlaps = overlaps;
		}

		private static void Send((Collider2D own, Collider2D other) pair, string message)
		{
			if (pair.own != null)
			{
				pair.own.SendMessage(message, pair.other);
			}
			if (pair.other != null)
			{
				pair.other.SendMessage(message, pair.own);
			}
		}
	}
}
