using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The drive to work or home. Placed in the ShiftStart scene it plays by itself and leads to the
/// map, in the ShiftEnd scene to the next day; instantiated by the day start screen it waits for
/// Play.
/// </summary>
public class StartCarAnimation : MonoBehaviour
{
	[SerializeField]
	private Animator Animator;
	[SerializeField]
	private float Duration = 3f;

	private bool played;

	/// <summary>
	/// True while a car animation runs; the pause menu stays shut meanwhile.
	/// </summary>
	public static bool IsPlaying { get; private set; }

	public void Play(Action onDone)
	{
		played = true;
		StartCoroutine(PlayCoroutine(onDone));
	}

	private IEnumerator Start()
	{
		// A caller's Play in the same frame comes first.
		yield return null;
		if (!played && transform.parent == null)
		{
			string nextLevel = SceneManager.GetActiveScene().name == "ShiftStart" ? "Map" : "DayStart";
			Play(() => GameLevelManager.LoadLevel(nextLevel));
		}
	}

	private IEnumerator PlayCoroutine(Action onDone)
	{
		IsPlaying = true;
		Animator.SetTrigger("Play");
		yield return new WaitForSeconds(Duration);
		IsPlaying = false;
		if (onDone != null)
		{
			onDone();
		}
	}

	private void OnDestroy()
	{
		IsPlaying = false;
	}
}
