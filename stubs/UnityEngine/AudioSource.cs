// Stands in for the engine's AudioSource: keeps play state only; a playing clip's time advances with the frames, no sound is made.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private float m_Pitch = 1f;
		[SerializeField] private bool m_Loop;
		[SerializeField] private bool m_Mute;
		[SerializeField] private bool m_PlayOnAwake = true;
		[SerializeField] private int m_Priority = 128;
		[SerializeField] private float m_SpatialBlend;
		[SerializeField] private float m_PanStereo;
		[SerializeField] private bool m_IgnoreListenerPause;
		[SerializeField] private bool m_IgnoreListenerVolume;

		/// <summary>Play state; a readonly holder so that a copied source starts stopped, as in the engine.</summary>
		private sealed class PlayState
		{
			public bool Playing;
			public bool Paused;
			public float Time;
			public float DelayRemaining;
			public readonly List<float> OneShotsRemaining = new List<float>();
		}

		private readonly PlayState state = new PlayState();

		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				if (!ReferenceEquals(m_Clip, value))
				{
					StopMain();
				}
				m_Clip = value;
			}
		}

		public AudioMixerGroup outputAudioMixerGroup
		{
			get { return m_OutputAudioMixerGroup; }
			set { m_OutputAudioMixerGroup = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = Mathf.Clamp(value, -3f, 3f); }
		}

		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public int priority { get { return m_Priority; } set { m_Priority = Mathf.Clamp(value, 0, 256); } }
		public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }
		public float panStereo { get { return m_PanStereo; } set { m_PanStereo = Mathf.Clamp(value, -1f, 1f); } }
		public bool ignoreListenerPause { get { return m_IgnoreListenerPause; } set { m_IgnoreListenerPause = value; } }
		public bool ignoreListenerVolume { get { return m_IgnoreListenerVolume; } set { m_IgnoreListenerVolume = value; } }

		/// <summary>True while the clip plays (also while waiting out a PlayDelayed delay) or a one-shot sounds; false when paused.</summary>
		public bool isPlaying
		{
			get { return (state.Playing && !state.Paused) || state.OneShotsRemaining.Count > 0; }
		}

		/// <summary>Playback position in seconds. Seeking outside the clip is ignored, as the engine rejects it.</summary>
		public float time
		{
			get { return state.Time; }
			set
			{
				if (m_Clip == null)
				{
					return;
				}
				float length = m_Clip.length;
				if (value < 0f || (length > 0f && value >= length) || (length <= 0f && value > 0f))
				{
					return;
				}
				state.Time = value;
			}
		}

		public int timeSamples
		{
			get { return m_Clip == null ? 0 : (int)(state.Time * m_Clip.frequency); }
			set
			{
				if (m_Clip != null)
				{
					time = (float)value / m_Clip.frequency;
				}
			}
		}

		public void Play()
		{
			if (m_Clip == null)
			{
				return;
			}
			if (state.Playing && !state.Paused)
			{
				state.Time = 0f;
			}
			state.Playing = true;
			state.Paused = false;
			state.DelayRemaining = 0f;
		}

		/// <summary>The engine's old delay in samples at 44.1 kHz.</summary>
		public void Play(ulong delay)
		{
			PlayDelayed(delay / 44100f);
		}

		public void PlayDelayed(float delay)
		{
			Play();
			if (state.Playing)
			{
				state.DelayRemaining = delay > 0f ? delay : 0f;
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		/// <summary>
		/// volumeScale is ignored and only the clip's length is kept as a countdown; Unity plays
		/// the one-shot at that scaled volume.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				return;
			}
			state.OneShotsRemaining.Add(clip.length);
		}

		public void Stop()
		{
			StopMain();
			state.OneShotsRemaining.Clear();
		}

		public void Pause()
		{
			if (state.Playing)
			{
				state.Paused = true;
			}
		}

		public void UnPause()
		{
			state.Paused = false;
		}

		private void StopMain()
		{
			state.Playing = false;
			state.Paused = false;
			state.Time = 0f;
			state.DelayRemaining = 0f;
		}

		private void OnEnable()
		{
			if (m_PlayOnAwake && m_Clip != null)
			{
				Play();
			}
		}

		private void OnDisable()
		{
			Stop();
		}

		/// <summary>Called by the engine each frame: advances the clip and the one-shots by the frame's real time times the pitch.</summary>
		private void Update()
		{
			// Abs makes a negative pitch advance the clip forward here; Unity plays it in reverse.
			float step = Time.unscaledDeltaTime * Mathf.Abs(m_Pitch);

			for (int i = state.OneShotsRemaining.Count - 1; i >= 0; i--)
			{
				float remaining = state.OneShotsRemaining[i] - step;
				if (remaining <= 0f)
				{
					state.OneShotsRemaining.RemoveAt(i);
				}
				else
				{
					state.OneShotsRemaining[i] = remaining;
				}
			}

			if (!state.Playing || state.Paused)
			{
				return;
			}
			if (m_Clip == null)
			{
				StopMain();
				return;
			}

			if (state.DelayRemaining > 0f)
			{
				state.DelayRemaining -= Time.unscaledDeltaTime;
				if (state.DelayRemaining > 0f)
				{
					return;
				}
				state.DelayRemaining = 0f;
			}

			float length = m_Clip.length;
			state.Time += step;
			if (state.Time >= length)
			{
				if (m_Loop)
				{
					state.Time = length > 0f ? state.Time % length : 0f;
				}
				else
				{
					StopMain();
				}
			}
		}
	}
}
