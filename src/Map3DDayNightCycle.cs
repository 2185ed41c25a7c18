/*
 * Drives the map scene's lighting, window curtains, desk lamp and weather from the shared game
 * state. Awake reads the current day's weather window from WeatherDatabase and converts it to game
 * hours. Start seeks the day/night animation to the current hour and stages one-off cigar or dust
 * events on particular days. Update then ties animator speed to pause and time scale, opens and
 * closes the curtains and lamp once per transition through guard flags, and switches rain or snow
 * on by comparing HoursPassed with the weather window. The cigar and dust events freeze game time
 * through GameManager.TimeScale and set it back to 1 only when their Play callback fires.
 */
using System;
using System.Collections;
using UnityEngine;

public class Map3DDayNightCycle : MonoBehaviour
{
	[SerializeField]
	private Animator LightingAnimator;

	[SerializeField]
	private Animator WindowAnimator;

	[SerializeField]
	private RainManager Rain;

	[SerializeField]
	private SnowManager Snow;

	[SerializeField]
	private GameObject SnowOnWindow;

	[SerializeField]
	private CigarOnMap CigarOnMap;

	[SerializeField]
	private DustOnTheMap DustOnMap;

	/// <summary>
	/// Hashed once so the per-frame SetFloat call avoids a string lookup.
	/// </summary>
	private static int dayNightSpeedParam = Animator.StringToHash("DayNightSpeed");

	private float startTime;

	private float endTime;

	private bool isSnowyDay;

	private bool isLampOn;

	private bool curtainsOpen;

	/// <summary>
	/// Real seconds, counted only while raining, before the next lightning flash; after each flash
	/// it is reset to a whole number from 10 to 19.
	/// </summary>
	private float timeTillNextThunder = 5;

	private void Awake()
	{
		// Layer 2 is the lightning layer that DoLightningCoroutine raises and fades, so it starts
		// at zero weight to show no flash.
		LightingAnimator.SetLayerWeight(2, 0f);
		startTime = GameUtilities.DataTimeToGameTime(WeatherDatabase.Instance[GameManager.State.Day].Start);
		endTime = GameUtilities.DataTimeToGameTime(WeatherDatabase.Instance[GameManager.State.Day].End);
		isSnowyDay = GameManager.State.IsSnowing;
	}

	private void Start()
	{
		// Normalised position in the day cycle, for example hour 14 with a start hour of 8 and a
		// 12-hour day gives 6 / 12 = 0.5, playing the state from halfway; this local hides the
		// startTime field.
		var relavantHour = GameManager.State.TimeOfDay.Hour - GameParametersDatabase.Instance.FullDayStartHour;
		var startTime = (float)relavantHour / GameParametersDatabase.Instance.FullDayLengthInHours;
		Debug.Log("startTime: " + startTime);

		LightingAnimator.Play("MapLightDayNight", 0, startTime);

		SnowOnWindow.SetActive(isSnowyDay);

		if (GameManager.State.Day == 2)
		{
			ShowCigarOnMap();
		}

		if (GameManager.State.Day == GameParametersDatabase.Instance.ShoppingDay + 2 || GameManager.State.Day == GameParametersDatabase.Instance.SecondBlackoutEndDay + 2)
		{
			ShowDustBlow();
		}

		// On the last day (NumDays - 1) the curtains start already open instead of animating.
		if (GameManager.State.Day == (GameParametersDatabase.Instance.NumDays - 1))
		{
			OpenCurtainsInstantly();
		}
	}

	private void Update()
	{
		// Speed 0 freezes the lighting animation so it stays in step with game time.
		if (GameManager.IsPaused || GameManager.State.ShouldStopTime)
		{
			LightingAnimator.SetFloat(dayNightSpeedParam, 0f);
		}

		else
		{
			LightingAnimator.SetFloat(dayNightSpeedParam, GameManager.TimeScale);
		}

		// Fires on every frame within the first game hour, but the curtainsOpen guard turns
		// repeated calls into no-ops.
		if (GameManager.State.HoursPassed > 0.1f && GameManager.State.HoursPassed < 1f)
		{
			OpenCurtains();
		}

		if (GameManager.State.IsGettingDark)
		{
			TurnOnLamp();
		}

		if (!GameManager.State.IsDay)
		{
			CloseCurtains();
		}

		UpdateWeather();
	}

	[ContextMenu("TurnOnLamp")]
	private void TurnOnLamp()
	{
		// Nothing here sets isLampOn back to false, so the Lamp trigger fires at most once per
		// instance.
		if (isLampOn)
			return;

		isLampOn = true;
		LightingAnimator.SetTrigger("Lamp");
	}

	[ContextMenu("DoLightning")]
	private void DoLightning()
	{
		StartCoroutine(DoLightningCoroutine());
	}

	[ContextMenu("OpenCurtains")]
	private void OpenCurtains()
	{
		if (curtainsOpen)
			return;

		curtainsOpen = true;
		WindowAnimator.SetBool("CurtainsOpen", true);
	}

	[ContextMenu("OpenCurtains Instantly")]
	private void OpenCurtainsInstantly()
	{
		curtainsOpen = true;
		WindowAnimator.SetBool("CurtainsOpen", true);
		WindowAnimator.SetTrigger("OpenInstantly");
	}

	[ContextMenu("CloseCurtains")]
	private void CloseCurtains()
	{
		if (!curtainsOpen)
			return;

		curtainsOpen = false;
		WindowAnimator.SetBool("CurtainsOpen", false);
	}


	/// <summary>
	/// Fires the Lightning trigger, holds layer 2 at full weight for one second, then lowers the
	/// weight by deltaTime each frame, fading out over about one second.
	/// </summary>
	IEnumerator DoLightningCoroutine()
	{
		LightingAnimator.SetTrigger("Lightning");
		float weight = 0f;
		LightingAnimator.SetLayerWeight(2, 1f);

		yield return new WaitForSeconds(1f);

		weight = 1f;
		while (weight > 0f)
		{
			weight -= Time.deltaTime;
			LightingAnimator.SetLayerWeight(2, Mathf.Clamp01(weight));
			yield return null;
		}
	}

	private void UpdateWeather()
	{
		if (isSnowyDay)
		{
			// Re-evaluated every frame, so precipitation is on only while HoursPassed lies
			// strictly between the window's start and end hours.
			Snow.IsSnowing = GameManager.State.HoursPassed > startTime && GameManager.State.HoursPassed < endTime;
		}

		else
		{
			Rain.IsRaining = GameManager.State.HoursPassed > startTime && GameManager.State.HoursPassed < endTime;

			if (Rain.IsRaining)
			{
				timeTillNextThunder -= Time.deltaTime;
				if (timeTillNextThunder <= 0f)
				{
					DoLightning();
					timeTillNextThunder = UnityEngine.Random.Range(10, 20);
				}
			}
		}
	}

	private void ShowCigarOnMap()
	{
		CigarOnMap.Show();

		// The day-start callback is handed to the coroutine, which calls it only after the cigar
		// animation completes.
		DayManager.Instance.DoActionWhenStartingDay(callback => StartCoroutine(CigarCoroutine(callback)));
	}

	private IEnumerator CigarCoroutine(Action callback)
	{
		// Time stays frozen through the three-second wait and the animation, and is then set back
		// to 1 rather than to its earlier value.
		GameManager.TimeScale = 0f;
		OpenCurtains();

		yield return new WaitForSeconds(3f);
		CigarOnMap.Play(() =>
		{
			GameManager.TimeScale = 1f;
			callback();
		});
	}

	private void ShowDustBlow()
	{
		DustOnMap.Show();
		DayManager.Instance.DoActionWhenStartingDay(callback => StartCoroutine(DustCoroutine(callback)));
	}

	private IEnumerator DustCoroutine(Action callback)
	{
		GameManager.TimeScale = 0f;
		OpenCurtains();

		yield return new WaitForSeconds(3f);
		DustOnMap.Play(() =>
		{
			GameManager.TimeScale = 1f;
			callback();
		});
	}
}
