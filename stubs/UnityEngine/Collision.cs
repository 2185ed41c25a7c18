// Stands in for the engine's Collision: what a 3D contact reports; with no physics one is only made by the host or tests.
namespace UnityEngine
{
	public class Collision
	{
		public Collision()
		{
		}

		public Collision(GameObject gameObject, Vector3 impulse, Vector3 relativeVelocity)
		{
			this.gameObject = gameObject;
			this.impulse = impulse;
			this.relativeVelocity = relativeVelocity;
		}

		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
		public Vector3 impulse { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
		public int contactCount { get { return 0; } }
	}
}
