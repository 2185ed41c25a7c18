/*
 * Each entry of services is shown in the same row index of the four inspector arrays, so row i's
 * button, title, description and price all belong to services[i]. Every action reads
 * GameManager.State.Atticus afresh, returns early when CanBuyService refuses, and ends with
 * Refresh, which rewrites every row and the secret account balance. The party and safe firing hand
 * a filter and a callback to CopSelectionWindow and act only when that callback gets at least one
 * officer back.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Atticus' services, one row per AtticusServices value in enum order. The party and safe firing
/// pick officers first; the slots are bought at once; the secret account moves money in steps.
/// </summary>
public class AtticusServicesWindow : BaseWindowSingleton<AtticusServicesWindow>
{
	[SerializeField]
	private Button[] ServiceButtons;
	[SerializeField]
	private TextMeshProUGUI[] ServiceTitles;
	[SerializeField]
	private TextMeshProUGUI[] ServiceDescriptions;
	[SerializeField]
	private TextMeshProUGUI[] ServicePrices;
	[SerializeField]
	private TextMeshProUGUI SecretAccountText;
	[SerializeField]
	private TextMeshProUGUI MessageText;
	[SerializeField]
	private int SecretAccountStep = 1000;

	/// <summary>
	/// The order here fixes which inspector row shows which service.
	/// </summary>
	private static readonly AtticusServices[] services =
	{
		AtticusServices.BigParty,
		AtticusServices.SafeFiring,
		AtticusServices.OfficerSlot,
		AtticusServices.DetectiveSlot,
		AtticusServices.SecretAccount
	};

	public override void Open()
	{
		base.Open();
		// Cleared on opening so a message from an earlier purchase is not shown again.
		MessageText.text = "";
		Refresh();
	}

	public void OnBigPartyButton()
	{
		Atticus atticus = GameManager.State.Atticus;
		if (!atticus.CanBuyService(AtticusServices.BigParty))
			return;

		// Up to three officers of the shift go to the party, like the deputy's barbecue.
		CopSelectionWindow.Instance.Show(AtticusServices.BigParty.GetTitle(), AtticusServices.BigParty.GetHint(), 3, true, (Employee cop) => cop.IsWorkingToday && !cop.IsGoingToBarbecue && !cop.IsGoingToAcademy && !cop.IsFired && !cop.IsDead, delegate(List<Employee> cops)
		{
			// An empty selection buys nothing, but the rows are still refreshed.
			if (cops.Count > 0)
			{
				atticus.SendToParty(cops);
				ShowBuyMessage(AtticusServices.BigParty);
			}
			Refresh();
		});
	}

	public void OnSafeFiringButton()
	{
		Atticus atticus = GameManager.State.Atticus;
		if (!atticus.CanBuyService(AtticusServices.SafeFiring))
			return;

		CopSelectionWindow.Instance.Show(AtticusServices.SafeFiring.GetTitle(), AtticusServices.SafeFiring.GetHint(), 1, false, (Employee cop) => !cop.IsGoingToResign && !cop.IsFired && !cop.IsDead, delegate(List<Employee> cops)
		{
			if (cops.Count > 0)
			{
				// At most one officer can be picked, so only the first entry is used.
				atticus.FireSafely(cops[0]);
				ShowBuyMessage(AtticusServices.SafeFiring);
			}
			Refresh();
		});
	}

	public void OnOfficerSlotButton()
	{
		if (!GameManager.State.Atticus.CanBuyService(AtticusServices.OfficerSlot))
			return;

		GameManager.State.Atticus.BuyOfficerSlot();
		ShowBuyMessage(AtticusServices.OfficerSlot);
		Refresh();
	}

	public void OnDetectiveSlotButton()
	{
		if (!GameManager.State.Atticus.CanBuyService(AtticusServices.DetectiveSlot))
			return;

		GameManager.State.Atticus.BuyDetectiveSlot();
		ShowBuyMessage(AtticusServices.DetectiveSlot);
		Refresh();
	}

	public void OnDepositButton()
	{
		// The buy message appears only when the deposit reports success; the rows are refreshed
		// either way.
		if (GameManager.State.Atticus.DepositMoneyToSecretAccount(SecretAccountStep))
			ShowBuyMessage(AtticusServices.SecretAccount);
		Refresh();
	}

	public void OnWithdrawButton()
	{
		// The result of the withdrawal is not used, so no message is shown for it.
		GameManager.State.Atticus.WithdrawMonryFromSecretAccount(SecretAccountStep);
		Refresh();
	}

	private void ShowBuyMessage(AtticusServices service)
	{
		MessageText.text = service.GetBuyMessage();
	}

	/// <summary>
	/// Rereads the texts, prices and availability, as every purchase changes the money.
	/// </summary>
	private void Refresh()
	{
		for (int i = 0; i < services.Length; i++)
		{
			// Each inspector array may be shorter than services; rows past its end are skipped
			// instead of failing.
			if (i < ServiceButtons.Length)
				ServiceButtons[i].interactable = GameManager.State.Atticus.CanBuyService(services[i]);
			if (i < ServiceTitles.Length)
				ServiceTitles[i].text = services[i].GetTitle();
			if (i < ServiceDescriptions.Length)
				ServiceDescriptions[i].text = services[i].GetDescription();
			if (i < ServicePrices.Length)
				ServicePrices[i].text = TextFormatter.Money(services[i].GetPrice());
		}
		SecretAccountText.text = TextFormatter.Money(GameManager.State.Atticus.SecretAccountAmount);
	}
}
