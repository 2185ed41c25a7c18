using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The drive to work or home. Placed in the ShiftEnd scene it plays by itself and leads to the next
/// day; instantiated by the day start screen it waits for Play.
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
			Play(() => GameLevelManager.LoadLevel("DayStart"));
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
