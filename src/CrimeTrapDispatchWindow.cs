/*
 * Dispatch window for a crime trap. Initializing enables one slot per cop the trap allows. On
 * send, from a configured day onward and while team loyalty is at or below a limit, too few
 * selected officers stop the send and open a separate window showing the selected officers.
 */
using System;
using System.Collections.Generic;

public class CrimeTrapDispatchWindow : DispatchWindowSingletone<CrimeTrapDispatchWindow>
{
	[UnityEngine.SerializeField]
	private SmartAssCopsWindow SmartAssWindow;

	private CrimeTrap trap;

	protected override void OnInitialize(Assignment assignment)
	{
		trap = assignment as CrimeTrap;
		for (int i = 0; i < base.Slots.Length; i++)
		{
			base.Slots[i].SlotEnabled = i < trap.MaxCops;
		}
	}

	protected override bool OnSendPressed()
	{
		// Minimum officers by trap size: MaxCops 6 or more needs 3, MaxCops 2 to 5 needs 2, and 1
		// or fewer needs none, so the check can never block a one-cop trap.
		if (GameManager.State.Day >= GameParametersDatabase.Instance.SmartAssStartingDay && GameManager.State.Employees.TeamLoyalty <= GameParametersDatabase.Instance.SmartAssMaxTL)
		{
			int minimumOfficers = 0;
			if (trap.MaxCops > 5)
			{
				minimumOfficers = 3;
			}
			else if (trap.MaxCops > 1)
			{
				minimumOfficers = 2;
			}
			List<Resource> selectedResources = GetSelectedResources();
			List<Resource> officers = selectedResources.FindAll((Resource r) => r.Type == ResourceTypes.Officer);
			if (officers.Count < minimumOfficers)
			{
				Employee firstOfficer = officers[0] as Employee;
				Employee secondOfficer = ((officers.Count <= 1) ? null : (officers[1] as Employee));
				// The card list stays deactivated while the other window is up, and
				// ActivateCardList is passed as its callback to turn the list back on. Returning
				// false keeps the dispatch from going ahead.
				DeactivateCardList();
				SmartAssWindow.Show(firstOfficer, secondOfficer, ActivateCardList);
				return false;
			}
		}
		return true;
	}
}
