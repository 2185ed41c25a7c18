using System.Collections;
using UnityEngine;

/// <summary>
/// The press photographers' flashes, fired in a short burst whenever an answer is chosen.
/// </summary>
public class CameraFlashes : MonoBehaviour
{
	private static readonly int FlashHash = Animator.StringToHash("Flash");

	[SerializeField]
	private Animator[] Flashes;

	[SerializeField]
	private AudioSource Sound;

	private static CameraFlashes instance;

	/// <summary>
	/// Does nothing in a scene without photographers, such as the hearing.
	/// </summary>
	public static void OnAnswerSelected()
	{
		if (instance == null)
		{
			return;
		}

		instance.StartCoroutine(instance.Burst());
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private IEnumerator Burst()
	{
		Sound.Play();
		foreach (Animator flash in Flashes)
		{
			flash.SetTrigger(FlashHash);
			yield return new WaitForSeconds(Random.Range(0.05f, 0.2f));
		}
	}
}
