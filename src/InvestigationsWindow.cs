using UnityEngine;

/// <summary>
/// Investigations list window that refreshes its gangs tab on request.
/// </summary>
public class InvestigationsWindow : BaseWindowSingleton<InvestigationsWindow>
{
	[SerializeField]
	private GangsTab GangsTab;

	public void UpdateGangs()
	{
		GangsTab.UpdateGangs();
	}
}
