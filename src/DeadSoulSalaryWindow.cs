/*
 * Window that shows the outstanding salaries of dead employees one by one and then lets the player
 * take all the money or share it. `Show` stores the list and the two callbacks, opens the window
 * and starts a coroutine. The coroutine waits 0.5 seconds, adds one salary per second, and then
 * shows the total. Each button calls its callback and closes the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DeadSoulSalaryWindow : BaseWindowSingleton<DeadSoulSalaryWindow>
{
	[SerializeField]
	private DeadSoulMoneyAnimator MoneyAnimator;
	[SerializeField]
	private TextMeshProUGUI ShareButtonText;

	private List<Employee> deadSouls;
	private Action takeEverythingCallback;
	private Action shareCallback;

	public void Show(List<Employee> deadSouls, Action takeEverythingCallback, Action shareCallback)
	{
		this.deadSouls = deadSouls;
		this.takeEverythingCallback = takeEverythingCallback;
		this.shareCallback = shareCallback;
		Open();
		StartCoroutine(Initialize());
	}

	private IEnumerator Initialize()
	{
		// Fills the share percentage from the game parameters into the localized button text.
		ShareButtonText.text = string.Format( TextDatabase.GetLocalizedText("LootShareButton"), GameParametersDatabase.Instance.DeadSoulSharePercentage);
		// With three dead employees, the total appears about 3.5 seconds after opening: 0.5 plus 1
		// second for each of the three.
		yield return new WaitForSeconds(0.5f);
		foreach (Employee deadSoul in deadSouls)
		{
			MoneyAnimator.AddAmount(deadSoul.Surname, deadSoul.OutstandingSalary);
			yield return new WaitForSeconds(1f);
		}
		MoneyAnimator.ShowTotal();
		yield return 0;
	}

	public void TakeEverything()
	{
		// Needs a non-null callback from `Show`, because calling `Invoke` on a null delegate
		// throws.
		takeEverythingCallback.Invoke();
		Close();
	}

	public void ShareWithPersonnel()
	{
		shareCallback.Invoke();
		Close();
	}
}
