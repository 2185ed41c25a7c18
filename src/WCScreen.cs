/*
 * Animates a screen in and out. Enter turns the object on, plays the entry animation and, once the
 * duration has passed, runs DoScreenCoroutine, which subclasses can override. Exit plays the exit
 * animation and turns the object off once the same kind of delay has passed.
 */
using UnityEngine;
using System.Collections;

public class WCScreen : MonoBehaviour
{
	[SerializeField] private WildCorruptionist wildCorruptionst = null;

	private static int EnterHash = Animator.StringToHash("Enter");
	private static int EnterImmediatelyHash = Animator.StringToHash("EnterImmediately");
	private static int ExitHash = Animator.StringToHash("Exit");
	private static int ExitImmediatelyHash = Animator.StringToHash("ExitImmediately");

	private Animator animator = null;

	public WildCorruptionist WildCorruptionist { get { return wildCorruptionst; } }

	public void Enter(float duration)
	{
		// Awake does not run on an inactive object, so the animator is fetched here before the
		// object is turned on.
		Initialize();
		gameObject.SetActive(true);
		if (duration <= 0)
		{
			animator.SetTrigger(EnterImmediatelyHash);
		}
		else
		{
			// Scales playback by duration, e.g. 0.5 seconds plays the animation at double speed
			// and 2 seconds at half speed.
			animator.speed = 1 / duration;
			animator.SetTrigger(EnterHash);
		}
		StartCoroutine(StartDoScreen(duration));
	}

	public void Exit(float duration)
	{
		Initialize();
		if (duration <= 0)
		{
			animator.SetTrigger(ExitImmediatelyHash);
		}
		else
		{
			animator.speed = 1 / duration;
			animator.SetTrigger(ExitHash);
		}
		// Turns the object off once the exit animation has had time to finish. With a duration of
		// zero or less, this happens on the next invoke check.
		Invoke("Disable", duration);
	}

	protected virtual IEnumerator DoScreenCoroutine()
	{
		yield return 0;
	}

	/// <summary>
	/// Waits out the entry animation so that the screen's own logic starts only after it has
	/// finished.
	/// </summary>
	private IEnumerator StartDoScreen(float duration)
	{
		yield return new WaitForSeconds(duration);
		StartCoroutine(DoScreenCoroutine());
	}

	private void Disable()
	{
		gameObject.SetActive(false);
	}

	private void Awake()
	{
		Initialize();
	}

	private void Initialize()
	{
		if (animator == null)
			animator = GetComponent<Animator>();
	}
}
