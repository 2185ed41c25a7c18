/*
 * Card for one labour union service set in the inspector; availability, title, description and
 * price come from that service and the union state. Confirming the snitch hire opens a picker for
 * one cop who works today and is neither fired nor dead. Any other service is bought at once and
 * its buy message is shown.
 */
using System.Collections.Generic;

public class LabourUnionServiceCard : ServiceCardBase
{
	[UnityEngine.SerializeField]
	private LabourUnionServices Service;

	protected override bool IsAvailable
	{
		get
		{
			return GameManager.State.LabourUnion.CanBuySerive(Service);
		}
	}

	protected override string Title
	{
		get
		{
			return Service.GetTitle();
		}
	}

	protected override string Description
	{
		get
		{
			return Service.GetDescription();
		}
	}

	protected override int Price
	{
		get
		{
			return Service.GetPrice();
		}
	}

	protected override void OnYesClicked()
	{
		if (Service == LabourUnionServices.HireSnitch)
		{
			CopSelectionWindow.Instance.Show(TextDatabase.GetLocalizedText("HireSnitchTitle"), TextDatabase.GetLocalizedText("HireSnitchHint"), 1, true, (Employee cop) => cop.IsWorkingToday && !cop.IsFired && !cop.IsDead, delegate(List<Employee> cops)
			{
				// With no cop picked, nothing is hired, but the card still goes back.
				if (cops.Count > 0)
				{
					GameManager.State.LabourUnion.HireAsSnitch(cops[0]);
				}
				GoBack();
			});
		}
		else
		{
			GameManager.State.LabourUnion.BuyService(Service);
			ShowMessage(Service.GetBuyMessage());
		}
	}
}
