// Stands in for the engine's Animator: stores its parameters and the state last played; with no controller it is never in transition and any state asked for is current.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		[SerializeField] private RuntimeAnimatorController m_Controller;
		[SerializeField] private bool m_ApplyRootMotion;
		/// <summary>The stand-in's own, set by a layout line: the controller's default state hides the object until "IsVisible" is set true.</summary>
		[SerializeField] private bool m_DefaultStateHidden;

		private float speedValue = 1f;
		private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		private readonly Dictionary<int, bool> triggers = new Dictionary<int, bool>();
		private readonly Dictionary<int, int> integers = new Dictionary<int, int>();
		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		private readonly Dictionary<int, int> currentStates = new Dictionary<int, int>();

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; }
		}

		public bool applyRootMotion { get { return m_ApplyRootMotion; } set { m_ApplyRootMotion = value; } }
		public float speed { get { return speedValue; } set { speedValue = value; } }
		public bool isInitialized { get { return true; } }
		public bool hasBoundPlayables { get { return false; } }
		public int layerCount { get { return 0; } }

		/// <summary>The engine's name hash: the CRC-32 of the UTF-8 name.</summary>
		public static int StringToHash(string name)
		{
			if (name == null)
			{
				name = string.Empty;
			}
			return unchecked((int)StandInChecksum.Compute(Encoding.UTF8.GetBytes(name)));
		}

		public bool GetBool(string name) { return GetBool(StringToHash(name)); }

		/// <summary>A bool parameter, or a trigger that is still set.</summary>
		public bool GetBool(int id)
		{
			bool value;
			if (bools.TryGetValue(id, out value))
			{
				return value;
			}
			return triggers.TryGetValue(id, out value) && value;
		}

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { bools[id] = value; }

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { triggers[id] = true; }

		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { triggers[id] = false; }

		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

		public int GetInteger(int id)
		{
			int value;
			return integers.TryGetValue(id, out value) ? value : 0;
		}

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { integers[id] = value; }

		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

		public float GetFloat(int id)
		{
			float value;
			return floats.TryGetValue(id, out value) ? value : 0f;
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { floats[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }

		public float GetLayerWeight(int layerIndex)
		{
			float weight;
			if (layerWeights.TryGetValue(layerIndex, out weight))
			{
				return weight;
			}
			return layerIndex == 0 ? 1f : 0f;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			layerWeights[layerIndex] = weight;
		}

		public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

		/// <summary>Records the state as the layer's current one (layer -1 means the first layer).</summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			currentStates[layer < 0 ? 0 : layer] = stateNameHash;
		}

		public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
		{
			Play(StringToHash(stateName), layer, fixedTime);
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
		{
			Play(StringToHash(stateName), layer, normalizedTimeOffset);
		}

		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
		{
			Play(stateHashName, layer, normalizedTimeOffset);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			int state;
			currentStates.TryGetValue(layerIndex, out state);
			return new AnimatorStateInfo(state, speedValue);
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(0, 0f);
		}

		/// <summary>Always false: there is no controller to transition.</summary>
		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public bool HasState(int layerIndex, int stateID)
		{
			return true;
		}

		public int GetLayerIndex(string layerName)
		{
			return -1;
		}

		/// <summary>The stand-in's own, for the host's screen: the animator has hidden its object, its "IsVisible" set false (or not yet set, where its default state is hidden).</summary>
		internal bool HidesItsObject
		{
			get
			{
				bool visible;
				return enabled && (bools.TryGetValue(StringToHash("IsVisible"), out visible) ? !visible : m_DefaultStateHidden);
			}
		}

		/// <summary>Forgets the parameters and played states, as rebinding to the controller's defaults does.</summary>
		public void Rebind()
		{
			bools.Clear();
			triggers.Clear();
			integers.Clear();
			floats.Clear();
			currentStates.Clear();
		}
	}
}
