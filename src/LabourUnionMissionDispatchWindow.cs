/// <summary>
/// Dispatch window for a labour union mission that enables the first NumCops slots and disables the
/// rest; for example, NumCops 2 enables slots 0 and 1.
/// </summary>
public class LabourUnionMissionDispatchWindow : DispatchWindowSingletone<LabourUnionMissionDispatchWindow>
{
	protected override void OnInitialize(Assignment assignment)
	{
		LabourUnionMission labourUnionMission = assignment as LabourUnionMission;
		for (int i = 0; i < base.Slots.Length; i++)
		{
			base.Slots[i].SlotEnabled = i < labourUnionMission.NumCops;
		}
	}
}
