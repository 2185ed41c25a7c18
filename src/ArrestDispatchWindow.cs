/// <summary>
/// Sends officers, SWAT and the paddy wagon from the map card list to a suspected hideout; the
/// slots are laid out in the window itself.
/// </summary>
public class ArrestDispatchWindow : DispatchWindowSingletone<ArrestDispatchWindow>
{
	/// <summary>
	/// The case's lead detective goes along when he works today's shift.
	/// </summary>
	protected override void OnInitialize(Assignment assignment)
	{
		var arrest = (InvestigationArrest)assignment;
		arrest.LeadDetectiveAvailable = !arrest.LeadDetective.IsDead && GameManager.State.Employees.CurrentShiftDetectives.Contains(arrest.LeadDetective);
	}
}
