/*
 * Opens the pause menu when clicked, if a pause menu exists.
 */
using UnityEngine;

public class PauseButton : NoFocusButton
{
	protected override void OnClick()
	{
		if (PauseMenu.Instance != null)
		{
			PauseMenu.Instance.Open();
		}
	}
}
