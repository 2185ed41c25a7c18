/*
 * Plays map sound effects through one audio source behind static entry points that do nothing when
 * no instance exists, including after it is destroyed. Crime events play the radio clip together
 * with a clip for the crime type, and departure and arrival sounds are throttled to one per half
 * second.
 */
using UnityEngine;
using Rewired ;

public class MapSoundManager : MonoBehaviour {

	[SerializeField]
	private AudioSource AudioSource;
	[SerializeField]
	private AudioClip[] DepartureSounds;
	[SerializeField]
	private AudioClip[] ArrivalSounds;
	[SerializeField]
	private AudioClip RadioSound;
	[SerializeField]
	private AudioClip[] TextQuestSounds;

	private static MapSoundManager instance;
	private float timeSinceLastDeparture;
	private float timeSinceLastArrival;

	public static void OnCrimeInProgress(Crime crime) {
		if(instance==null) {
			return;
		}

		if(string.IsNullOrEmpty(crime.CrimeType)) {
			return;
		}

		// Both PlayOneShot calls start in the same frame, so the radio clip and the crime clip
		// overlap.
		instance.AudioSource.PlayOneShot(instance.RadioSound);

		AudioClip clip = CrimeDatabase.GetInProgressSound(crime.CrimeType);
		instance.AudioSource.PlayOneShot(clip);
	}

	public static void OnTextQuest() {
		if(instance==null) {
			return;
		}
		SoundUtility.PlayOneShot(instance.TextQuestSounds,instance.AudioSource);
	}

	public static void OnCopsDeparted() {
		if(instance==null) {
			return;
		}

		instance.PlayCopsDepartureSound();
	}

	public static void OnCopsArrived() {
		if(instance==null) {
			return;
		}

		instance.PlayCopsArrivalSound();
	}

	public static void OnCrimeFinished(Crime crime) {
		if(instance==null) {
			return;
		}

		if(string.IsNullOrEmpty(crime.CrimeType)) {
			return;
		}

		instance.AudioSource.PlayOneShot(instance.RadioSound);

		AudioClip clip = CrimeDatabase.GetCompleteSound(crime.CrimeType);
		instance.AudioSource.PlayOneShot(clip);

	}

	private void PlayCopsDepartureSound() {
		// The timers start at zero, so a departure within the first half second after load is also
		// dropped.
		if(timeSinceLastDeparture<0.5f) {
			return;
		}
		timeSinceLastDeparture = 0f;
		SoundUtility.PlayOneShot(DepartureSounds,AudioSource);
	}

	private void PlayCopsArrivalSound() {
		if(timeSinceLastArrival<0.5f) {
			return;
		}
		timeSinceLastArrival = 0f;
		SoundUtility.PlayOneShot(ArrivalSounds,AudioSource);
	}

	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// The timers grow every frame; a dropped request does not reset them, only a played one does.
	/// </summary>
	private void Update() {
		timeSinceLastDeparture+=Time.deltaTime;
		timeSinceLastArrival+=Time.deltaTime;
	}

	private void OnDestroy() {
		instance = null;
	}
}
