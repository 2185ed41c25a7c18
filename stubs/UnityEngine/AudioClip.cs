// Stands in for the engine's AudioClip: a blank placeholder of sound data, with a length but no samples.
namespace UnityEngine
{
	public enum AudioDataLoadState
	{
		Unloaded = 0,
		Loading = 1,
		Loaded = 2,
		Failed = 3
	}

	public sealed class AudioClip : Object
	{
		private float m_Length;
		private int m_Samples;
		private int m_Channels = 1;
		private int m_Frequency = 44100;
		private AudioDataLoadState m_LoadState = AudioDataLoadState.Loaded;

		/// <summary>A blank placeholder clip: its length is 0.</summary>
		public AudioClip()
		{
		}

		/// <summary>A blank clip lasting the given number of seconds (for the host and tests).</summary>
		public AudioClip(string name, float lengthInSeconds)
		{
			this.name = name;
			m_Length = lengthInSeconds < 0f ? 0f : lengthInSeconds;
			m_Samples = (int)(m_Length * m_Frequency);
		}

		public float length { get { return m_Length; } }
		public int samples { get { return m_Samples; } }
		public int channels { get { return m_Channels; } }
		public int frequency { get { return m_Frequency; } }
		public AudioDataLoadState loadState { get { return m_LoadState; } }
		public bool preloadAudioData { get { return true; } }
		public bool loadInBackground { get { return false; } }

		public bool LoadAudioData()
		{
			m_LoadState = AudioDataLoadState.Loaded;
			return true;
		}

		public bool UnloadAudioData()
		{
			m_LoadState = AudioDataLoadState.Unloaded;
			return true;
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			var clip = new AudioClip();
			clip.name = name;
			clip.m_Channels = channels < 1 ? 1 : channels;
			clip.m_Frequency = frequency < 1 ? 44100 : frequency;
			clip.m_Samples = lengthSamples < 0 ? 0 : lengthSamples;
			clip.m_Length = (float)clip.m_Samples / clip.m_Frequency;
			return clip;
		}
	}
}
