/*
 * Lets the player choose which family to support in the mafia wars. A choice sets
 * SupportingNewMafia and blocks further input, then fades out, hides the screen, fades back in and
 * runs the callback given to Show.
 */
using UnityEngine;

public class MafiaWarsSelectionScreen : MonoBehaviour
{
	private System.Action callback;

	public void Show(System.Action callback)
	{
		this.callback = callback;
		// Input is re-enabled here because a previous choice turned it off.
		GetComponent<CanvasGroup>().interactable = true;

		gameObject.SetActive(true);
		ScreenFade.FadeIn();
	}

	public void OnChooseSands()
	{
		GameManager.State.Mafia.Wars.SupportingNewMafia = false;
		GetComponent<CanvasGroup>().interactable = false;

		ScreenFade.FadeOut(() =>
		{
			ScreenFade.FadeIn();
			gameObject.SetActive(false);

			callback();
		});
	}

	public void OnChooseVargas()
	{
		GameManager.State.Mafia.Wars.SupportingNewMafia = true;
		GetComponent<CanvasGroup>().interactable = false;

		ScreenFade.FadeOut(() =>
		{
			ScreenFade.FadeIn();
			gameObject.SetActive(false);

			callback();
		});
	}
}
