// Stands in for the engine's AudioMixerGroup: a named output of a mixer that an AudioSource can be routed to.
namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		private AudioMixer mixer;

		public AudioMixerGroup()
		{
		}

		internal AudioMixerGroup(AudioMixer mixer, string name)
		{
			this.mixer = mixer;
			this.name = name;
		}

		public AudioMixer audioMixer { get { return mixer; } }
	}
}
