/// <summary>
/// Sends officers on a mission for Atticus.
/// </summary>
public class AtticusMissionDispatchWindow : DispatchWindowSingletone<AtticusMissionDispatchWindow>
{
	/// <summary>
	/// Enables the first NumCops slots, so NumCops 2 enables slots 0 and 1.
	/// </summary>
	protected override void OnInitialize(Assignment assignment)
	{
		AtticusMission atticusMission = assignment as AtticusMission;
		for (int i = 0; i < base.Slots.Length; i++)
		{
			base.Slots[i].SlotEnabled = i < atticusMission.NumCops;
		}
	}
}
