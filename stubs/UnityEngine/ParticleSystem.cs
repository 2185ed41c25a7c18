// Stands in for the engine's ParticleSystem: play state and the emission and main module settings; no particles exist.
namespace UnityEngine
{
	public enum ParticleSystemCurveMode
	{
		Constant = 0,
		Curve = 1,
		TwoCurves = 2,
		TwoConstants = 3
	}

	public class ParticleSystem : Component
	{
		[SerializeField] private bool m_Looping = true;
		[SerializeField] private bool m_PlayOnAwake = true;
		[SerializeField] private float m_Duration = 5f;
		[SerializeField] private float m_SimulationSpeed = 1f;
		[SerializeField] private int m_MaxParticles = 1000;
		[SerializeField] private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
		[SerializeField] private MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
		[SerializeField] private MinMaxCurve m_StartSize = new MinMaxCurve(1f);
		[SerializeField] private bool m_EmissionEnabled = true;
		[SerializeField] private MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);

		/// <summary>Play state; a readonly holder so that a copied system starts afresh, as in the engine.
		/// Until the code plays, stops or pauses it, the system plays if it plays on awake.</summary>
		private sealed class PlayState
		{
			public bool Controlled;
			public bool Playing;
			public bool Paused;
		}

		private readonly PlayState state = new PlayState();

		private bool playing { get { return state.Controlled ? state.Playing : m_PlayOnAwake; } }

		public bool isPlaying { get { return playing && !state.Paused; } }
		public bool isPaused { get { return state.Paused; } }
		public bool isStopped { get { return !playing; } }
		public bool isEmitting { get { return playing && !state.Paused && m_EmissionEnabled; } }
		/// <summary>
		/// Always 0 because no particles are simulated; Unity reports the number of live particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public float time { get; set; }

		public EmissionModule emission { get { return new EmissionModule(this); } }
		public MainModule main { get { return new MainModule(this); } }

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			state.Controlled = true;
			state.Playing = true;
			state.Paused = false;
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			state.Controlled = true;
			state.Playing = false;
			state.Paused = false;
			time = 0f;
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			if (playing)
			{
				state.Controlled = true;
				state.Playing = true;
				state.Paused = true;
			}
		}

		public void Clear()
		{
		}

		public void Clear(bool withChildren)
		{
		}

		/// <summary>
		/// Does nothing here, whereas Unity spawns count particles at once.
		/// </summary>
		public void Emit(int count)
		{
		}

		/// <summary>
		/// Only the play flag is used, and a paused system still counts as alive; Unity returns
		/// true while the system emits or still has live particles.
		/// </summary>
		public bool IsAlive()
		{
			return playing;
		}

		/// <summary>A value that may be a constant, a range or curves; only the constants are kept.</summary>
		[System.Serializable]
		public struct MinMaxCurve
		{
			[SerializeField] private ParticleSystemCurveMode m_Mode;
			[SerializeField] private float m_ConstantMin;
			[SerializeField] private float m_ConstantMax;
			[SerializeField] private float m_CurveMultiplier;

			public MinMaxCurve(float constant)
			{
				m_Mode = ParticleSystemCurveMode.Constant;
				m_ConstantMin = 0f;
				m_ConstantMax = constant;
				m_CurveMultiplier = 0f;
			}

			public MinMaxCurve(float min, float max)
			{
				m_Mode = ParticleSystemCurveMode.TwoConstants;
				m_ConstantMin = min;
				m_ConstantMax = max;
				m_CurveMultiplier = 0f;
			}

			public ParticleSystemCurveMode mode { get { return m_Mode; } set { m_Mode = value; } }
			public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
			public float constantMin { get { return m_ConstantMin; } set { m_ConstantMin = value; } }
			public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
			public float curveMultiplier { get { return m_CurveMultiplier; } set { m_CurveMultiplier = value; } }

			/// <summary>
			/// For TwoConstants this gives the midpoint, while Unity's one-argument Evaluate
			/// returns constantMax; curve modes also give constantMax here because no curves are
			/// stored, where Unity evaluates the curve and scales it by curveMultiplier.
			/// </summary>
			public float Evaluate(float time)
			{
				return m_Mode == ParticleSystemCurveMode.TwoConstants ? (m_ConstantMin + m_ConstantMax) * 0.5f : m_ConstantMax;
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		/// <summary>A view onto the system's emission settings: setting a member changes the system.</summary>
		public struct EmissionModule
		{
			private readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled
			{
				get { return system.m_EmissionEnabled; }
				set { system.m_EmissionEnabled = value; }
			}

			public MinMaxCurve rateOverTime
			{
				get { return system.m_RateOverTime; }
				set { system.m_RateOverTime = value; }
			}

			public float rateOverTimeMultiplier
			{
				get { return system.m_RateOverTime.constantMax; }
				set { system.m_RateOverTime.constantMax = value; }
			}

			/// <summary>The engine's older name for rateOverTime.</summary>
			public MinMaxCurve rate
			{
				get { return system.m_RateOverTime; }
				set { system.m_RateOverTime = value; }
			}
		}

		/// <summary>A view onto the system's main settings: setting a member changes the system.</summary>
		public struct MainModule
		{
			private readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public float duration { get { return system.m_Duration; } set { system.m_Duration = value; } }
			public bool loop { get { return system.m_Looping; } set { system.m_Looping = value; } }
			public bool playOnAwake { get { return system.m_PlayOnAwake; } set { system.m_PlayOnAwake = value; } }
			public float simulationSpeed { get { return system.m_SimulationSpeed; } set { system.m_SimulationSpeed = value; } }
			public int maxParticles { get { return system.m_MaxParticles; } set { system.m_MaxParticles = value; } }
			public MinMaxCurve startLifetime { get { return system.m_StartLifetime; } set { system.m_StartLifetime = value; } }
			public MinMaxCurve startSpeed { get { return system.m_StartSpeed; } set { system.m_StartSpeed = value; } }
			public MinMaxCurve startSize { get { return system.m_StartSize; } set { system.m_StartSize = value; } }
		}
	}
}
