using TMPro;
using UnityEngine;

/// <summary>
/// Tells that the officer blamed at yesterday's hearing is now under investigation.
/// </summary>
public class EmployeeUnderInvestigationWindow : BaseWindowSingleton<EmployeeUnderInvestigationWindow>
{
	[SerializeField]
	private TextMeshProUGUI Message;

	[SerializeField]
	private EmployeeCard EmployeeCard;

	public void Show(Employee officer)
	{
		Message.text = string.Format(TextDatabase.GetLocalizedText("SpecialEventOfficerUnderInvestigationMessage"), officer.FullName);
		EmployeeCard.Initialize(officer);
		Open();
	}
}
