/// <summary>
/// Enables only the first NumCops dispatch slots; with 4 slots and NumCops 2, slots 0 and 1.
/// </summary>
public class ChurchMissionDispatchWindow : DispatchWindowSingletone<ChurchMissionDispatchWindow>
{

    protected override void OnInitialize(Assignment assignment)
    {
        var mission = assignment as ChurchMission;
        for (int i = 0; i < Slots.Length; i++)
            Slots[i].SlotEnabled = i < mission.NumCops;
    }
}    
