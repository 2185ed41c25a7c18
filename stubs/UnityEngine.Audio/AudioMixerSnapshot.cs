// Stands in for the engine's AudioMixerSnapshot: a named state of a mixer; a transition to it is only recorded on the mixer.
namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		private AudioMixer mixer;

		public AudioMixerSnapshot()
		{
		}

		internal AudioMixerSnapshot(AudioMixer mixer, string name)
		{
			this.mixer = mixer;
			this.name = name;
		}

		public AudioMixer audioMixer { get { return mixer; } }

		public void TransitionTo(float timeToReach)
		{
			if (mixer != null)
			{
				mixer.TransitionToSnapshots(new[] { this }, new[] { 1f }, timeToReach);
			}
		}
	}
}
