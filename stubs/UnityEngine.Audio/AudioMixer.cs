// Stands in for the engine's AudioMixer asset: stores exposed parameter values and the last snapshot transition; no mixing.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public enum AudioMixerUpdateMode
	{
		Normal = 0,
		UnscaledTime = 1
	}

	public class AudioMixer : Object
	{
		private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		private readonly Dictionary<string, AudioMixerSnapshot> snapshotsByName = new Dictionary<string, AudioMixerSnapshot>();
		private readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

		public AudioMixer()
		{
		}

		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		public AudioMixerUpdateMode updateMode { get; set; }

		/// <summary>The snapshots of the last transition and their weights (one snapshot, weight 1, after TransitionTo).</summary>
		public AudioMixerSnapshot[] lastTransitionSnapshots { get; private set; } = new AudioMixerSnapshot[0];
		public float[] lastTransitionWeights { get; private set; } = new float[0];

		public bool SetFloat(string name, float value)
		{
			if (name == null)
			{
				return false;
			}
			parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			if (name != null && parameters.TryGetValue(name, out value))
			{
				return true;
			}
			value = 0f;
			return false;
		}

		public bool ClearFloat(string name)
		{
			return name != null && parameters.Remove(name);
		}

		/// <summary>The mixer's snapshot of that name, made the first time it is asked for.</summary>
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			if (name == null)
			{
				return null;
			}
			AudioMixerSnapshot snapshot;
			if (!snapshotsByName.TryGetValue(name, out snapshot))
			{
				snapshot = new AudioMixerSnapshot(this, name);
				snapshotsByName[name] = snapshot;
			}
			return snapshot;
		}

		/// <summary>The group named by the path, made the first time it is asked for.</summary>
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			string key = subPath ?? string.Empty;
			AudioMixerGroup group;
			if (!groups.TryGetValue(key, out group))
			{
				group = new AudioMixerGroup(this, key);
				groups[key] = group;
			}
			return new[] { group };
		}

		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
		{
			lastTransitionSnapshots = snapshots == null ? new AudioMixerSnapshot[0] : (AudioMixerSnapshot[])snapshots.Clone();
			lastTransitionWeights = weights == null ? new float[0] : (float[])weights.Clone();
		}
	}
}
