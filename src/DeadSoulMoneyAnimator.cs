/*
 * Animates a money counter. Each `AddAmount` stores an amount and shows a labelled line. Each call
 * to `OnChangeAmount` adds the stored amount to the running total shown on screen. `ShowTotal`
 * switches the title to the localized total label. Enabling the object resets the counter to zero.
 */
using TMPro;
using UnityEngine;

public class DeadSoulMoneyAnimator : MonoBehaviour
{
	[SerializeField]
	private Animator Animator;
	[SerializeField]
	private TextMeshProUGUI Title;
	[SerializeField]
	private TextMeshProUGUI MoneyAmount;

	private int addedAmount;
	private int currentAmount;

	private static int AddAmountHash = Animator.StringToHash("AddAmount");
	private static int ShowTotalHash = Animator.StringToHash("ShowTotal");

	public void AddAmount(string name, int amount)
	{
		addedAmount = amount;
		Title.text = name + " +" + TextFormatter.Money(amount);
		Animator.SetTrigger(AddAmountHash);
	}

	public void ShowTotal()
	{
		Title.text = TextDatabase.GetLocalizedText("IncomeTotal");
		Animator.SetTrigger(ShowTotalHash);
	}

	/// <summary>
	/// Adds the last stored amount each time it is called. Two calls for one `AddAmount` of 50
	/// would add 100.
	/// </summary>
	public void OnChangeAmount()
	{
		currentAmount += addedAmount;
		MoneyAmount.text = TextFormatter.Money(currentAmount);
	}

	private void OnEnable()
	{
		// Runs each time the object is enabled, so a reopened window counts again from zero.
		currentAmount = 0;
		addedAmount = 0;
		MoneyAmount.text = TextFormatter.Money(0);
	}
}
