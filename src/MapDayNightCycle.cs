/*
 * Drives the map's day-night animation and weather from the game state. Awake reads today's
 * weather entry to fix the precipitation window and whether it snows. Start seeks the light
 * animation to the current hour. Each Update sets the animation speed from pause and time scale,
 * opens or closes the curtains and turns on the lamp once per transition, and switches rain or
 * snow on inside the window, firing lightning on a countdown while it rains. LateUpdate keeps the
 * lamp at zero on the shared MapLight until the lamp has been turned on.
 */
using UnityEngine;

public class MapDayNightCycle : MonoBehaviour {

	// Constants
	private static int dayNightSpeedParam = Animator.StringToHash("DayNightSpeed");

	// Internal variables
	private float startTime;
	private float endTime;
	private bool isSnowyDay;
	private bool isLampOn;
	private bool curtainsOpen;
	private float timeTillNextThunder = 5f;

	// Editor variables
	[SerializeField]
	private Animator Animator;
	[SerializeField]
	private AudioClip[] ThunderSounds;
	[SerializeField]
	private AudioSource ThunderSource;
	[SerializeField]
	private MapLight Light;
	[SerializeField]
	private RainManager Rain;
	[SerializeField]
	private SnowManager Snow;
	[SerializeField]
	private AudioSource CurtainsAudioSource;

	private void Awake() {

		// Layer 3 stays at zero weight so lightning only shows while DoLightningCoroutine raises
		// it.
		Animator.SetLayerWeight(3,0f); // Lightning animation layer.

		startTime = GameUtilities.DataTimeToGameTime(WeatherDatabase.Instance[GameManager.State.Day].Start);
		endTime = GameUtilities.DataTimeToGameTime(WeatherDatabase.Instance[GameManager.State.Day].End);
		isSnowyDay = WeatherDatabase.Instance[GameManager.State.Day].Type==WeatherTypes.Snow;

		// The season is pushed to the light here so it swaps its window sprite before the first
		// frame.
		Light.IsSnowyDay = isSnowyDay;
	}

	private void Start() {
		
		float deltaTime = GameManager.State.TimeOfDay.Hour - GameParametersDatabase.Instance.FullDayStartHour;
		// Current hour offset from the day's start, as a fraction of the full day; e.g. start hour
		// 6, length 18 and hour 12 give 6 / 18 = 0.33 into the clip.
		float timeNormalized = deltaTime / GameParametersDatabase.Instance.FullDayLengthInHours;
		Animator.Play("MapLightDayNight",0,timeNormalized);

	}

	private void Update() {

		// Day-Night Cycle

		if(GameManager.IsPaused || GameManager.State.ShouldStopTime) {
			Animator.SetFloat(dayNightSpeedParam,0f);
		}else{
			Animator.SetFloat(dayNightSpeedParam,GameManager.TimeScale);
		}

		// The curtain flag makes this act once per opening even though the condition holds over
		// many frames.
		if(GameManager.State.HoursPassed > 0.1f && GameManager.State.HoursPassed < 1f) {
			OpenCurtains();
		}
		if(GameManager.State.IsGettingDark) {
			TurnOnLamp();
		}
		if(!GameManager.State.IsDay) {
			CloseCurtains();
		}

		// Weather

		UpdateWeather();
	}

	/// <summary>
	/// Runs after the Animator has evaluated, so while the lamp is off any lamp value the animation
	/// writes is overwritten with zero.
	/// </summary>
	private void LateUpdate() {
		if(!isLampOn) {
			Light.LampLight = 0f;
		}
	}

	[ContextMenu("TurnOnLamp")]
	private void TurnOnLamp() {

		if(isLampOn) {
			return;
		}

		isLampOn = true;
		Animator.SetTrigger("Lamp");

	}

	[ContextMenu("DoLightning")]
	private void DoLightning() {

		StartCoroutine(DoLightningCoroutine());
	}

	[ContextMenu("OpenCurtains")]
	private void OpenCurtains() {

		if(curtainsOpen) {
			return;
		}

		curtainsOpen = true;
		Animator.SetBool("CurtainsOpen",true);
		CurtainsAudioSource.Play();

	}

	[ContextMenu("CloseCurtains")]
	private void CloseCurtains() {

		if(!curtainsOpen) {
			return;
		}

		curtainsOpen = false;
		Animator.SetBool("CurtainsOpen",false);
		// Stopping before Play restarts the curtain sound from its beginning even if the opening
		// sound is still playing.
		CurtainsAudioSource.Stop();
		CurtainsAudioSource.Play();

	}

	/// <summary>
	/// Holds the lightning layer at full weight for one second, then lowers it by elapsed seconds,
	/// so the flash fades out over about one more second; the clamp keeps the last step from going
	/// below zero.
	/// </summary>
	private System.Collections.IEnumerator DoLightningCoroutine() {

		Animator.SetTrigger("Lightning");
		SoundUtility.Play(ThunderSounds,ThunderSource);

		float weight = 0f;
		Animator.SetLayerWeight(3,1f);

		yield return new WaitForSeconds(1f);

		weight = 1f;

		while(weight>0f) {
			weight -= Time.deltaTime;
			Animator.SetLayerWeight(3,Mathf.Clamp01(weight));
			yield return null;
		}
	}

	// Weather

	private void UpdateWeather() {

		if(isSnowyDay) {
			// Precipitation shows only strictly between start and end; on snowy days this method
			// never touches rain.
			Snow.IsSnowing = GameManager.State.HoursPassed> startTime && GameManager.State.HoursPassed < endTime;
		}else{
			Rain.IsRaining = GameManager.State.HoursPassed> startTime && GameManager.State.HoursPassed < endTime;

			if(Rain.IsRaining) {
				// The countdown only runs while raining and keeps its remainder between showers,
				// so the first strike comes 5 seconds into the first rain.
				timeTillNextThunder -= Time.deltaTime;
				if(timeTillNextThunder <= 0f) {
					DoLightning();
					// The integer overload of Random.Range excludes the upper bound, so gaps are
					// whole seconds from 10 to 19.
					timeTillNextThunder = Random.Range(10,20);
				}
			}
		}

	}

}
