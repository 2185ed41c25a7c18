using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The drive to work. Placed in the ShiftStart scene it plays by itself and leads to the map;
/// instantiated by the day start screen it waits for Play.
/// </summary>
public class StartCarAnimation : MonoBehaviour
{
	[SerializeField]
	private Animator Animator;
	[SerializeField]
	private float Duration = 3f;
	[SerializeField]
	private string NextLevel = "Map";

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
			Play(() => GameLevelManager.LoadLevel(NextLevel));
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
