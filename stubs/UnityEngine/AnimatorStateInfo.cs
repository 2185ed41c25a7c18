// Stands in for the engine's AnimatorStateInfo: with no controller every state asked for is the current one and has ended.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private int m_FullPath;
		private int m_Name;
		private float m_Speed;

		internal AnimatorStateInfo(int stateHash, float speed)
		{
			m_FullPath = stateHash;
			m_Name = stateHash;
			m_Speed = speed;
		}

		/// <summary>Always true: whatever state the code waits for is reported as reached.</summary>
		public bool IsName(string name)
		{
			return true;
		}

		public bool IsTag(string tag)
		{
			return true;
		}

		public int fullPathHash { get { return m_FullPath; } }
		public int shortNameHash { get { return m_Name; } }
		public int nameHash { get { return m_FullPath; } }
		public int tagHash { get { return 0; } }

		/// <summary>Always 1: the state has played to its end.</summary>
		public float normalizedTime { get { return 1f; } }
		public float length { get { return 0f; } }
		public float speed { get { return m_Speed; } }
		public float speedMultiplier { get { return 1f; } }
		public bool loop { get { return false; } }
	}
}
