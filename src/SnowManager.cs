/*
 * Fades snow audio volume, particle emission and a sky tint in and out over BlendTime seconds
 * whenever IsSnowing flips. snowAmount in the range 0 to 1 is the blend factor, and Awake records
 * the authored volume and emission rate as full strength before starting silent. Only the volume
 * changes here; the audio source is never started or stopped.
 */
using UnityEngine;

public class SnowManager : MonoBehaviour
{
	[SerializeField]
	private AudioSource SnowAudioSource;

	[SerializeField]
	private ParticleSystem Particle;

	[SerializeField]
	private SpriteRenderer SkyColorImage;

	/// <summary>
	/// The attribute adds an inspector button that calls ToggleSnow.
	/// </summary>
	[InspectorButton("Toggle Snow", "ToggleSnow")]
	[SerializeField]
	private float BlendTime = 1f;

	private float initialVolume;

	private float initialEmission;

	private bool wasSnowing;

	private float snowAmount;

	public bool IsSnowing { get; set; }

	private void Awake()
	{
		initialVolume = SnowAudioSource.volume;
		SnowAudioSource.volume = 0f;
		initialEmission = Particle.emission.rate.constantMax;
		SetEmissionRate(0f);
	}

	private void ToggleSnow()
	{
		IsSnowing = !IsSnowing;
	}

	private void Update()
	{
		if (IsSnowing)
		{
			// With a BlendTime of 2, each frame adds deltaTime / 2, so a full fade takes two
			// seconds.
			snowAmount += Time.deltaTime / BlendTime;
		}

		else
		{
			snowAmount -= Time.deltaTime / BlendTime;
		}

		snowAmount = Mathf.Clamp01(snowAmount);

		SnowAudioSource.volume = snowAmount * initialVolume;
		SetEmissionRate(snowAmount * initialEmission);

		// wasSnowing is last frame's state, so the tint also updates on the frame the blend
		// returns to 0, which leaves the sky white.
		if (SkyColorImage != null && wasSnowing)
		{
			SkyColorImage.color = Color.Lerp(Color.white, new Color(0.75f, 0.75f, 0.75f), snowAmount);
		}

		wasSnowing = snowAmount > 0f;
	}

	private void SetEmissionRate(float emissionRate)
	{
		ParticleSystem.EmissionModule em = Particle.emission;
		// At zero, emission is disabled instead of being left at a zero rate.
		if (emissionRate == 0f)
		{
			em.enabled = false;
		}

		else
		{
			em.enabled = true;
			em.rate = new ParticleSystem.MinMaxCurve { constantMax = emissionRate };
		}
	}
}
