/*
 * Fades rain audio, particle emission and a sky tint in and out over BlendTime seconds whenever
 * IsRaining flips. rainAmount in the range 0 to 1 is the shared blend factor. Awake records the
 * authored volume and emission rate as their full-strength values and then starts everything
 * silent and empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class RainManager : MonoBehaviour
{
	[SerializeField]
	private AudioSource RainSource;

	[SerializeField]
	private ParticleSystem Particle;

	[SerializeField]
	private GameObject RainDropTemplate;

	[SerializeField]
	private SpriteRenderer SkyColorImage;

	[SerializeField]
	[InspectorButton("Toggle Rain", "ToggleRain")]
	private RainDropManager RainDropManager;

	[SerializeField]
	private float BlendTime = 1f;

	private float initialVolume;

	private float initialEmission;

	private float rainAmount;

	private bool wasRaining;

	public bool IsRaining { get; set; }

	private void Awake()
	{
		initialVolume = RainSource.volume;
		RainSource.volume = 0f;
		initialEmission = Particle.emission.rate.constantMax;
		SetEmissionRate(0f);
	}

	private void ToggleRain()
	{
		IsRaining = !IsRaining;
	}

	private void Update()
	{

		if (IsRaining)
		{
			// With a BlendTime of 1, a full fade in or out takes one second.
			rainAmount += Time.deltaTime / BlendTime;
		}

		else
		{
			rainAmount -= Time.deltaTime / BlendTime;
		}

		rainAmount = Mathf.Clamp01(rainAmount);

		RainSource.volume = rainAmount * initialVolume;

		// Audio starts as soon as the blend rises above zero and stops only when it is exactly
		// zero.
		if (rainAmount > 0f && !RainSource.isPlaying)
		{
			RainSource.Play();
		}
		if (rainAmount == 0f && RainSource.isPlaying)
		{
			RainSource.Stop();
		}

		SetEmissionRate(rainAmount * initialEmission);
		// The drop manager gets the raw flag, not the blended amount.
		RainDropManager.IsRaining = IsRaining;

		// wasRaining holds last frame's state, so the tint still updates on the frame the blend
		// reaches 0, which sets the sky back to white.
		if (SkyColorImage != null & wasRaining)
		{
			SkyColorImage.color = Color.Lerp(Color.white, new Color(0.75f, 0.75f, 0.75f), rainAmount);
		}

		wasRaining = rainAmount > 0f;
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
