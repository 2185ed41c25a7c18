/// <summary>
/// Dispatch window for an investigation trap that uses the detective card list. Opening shows the
/// list, and initializing enables one slot per cop the trap allows. Closing first hides the list
/// and calls the base close only from the hide callback, so the window stays open until the list is
/// hidden.
/// </summary>
public class InvestigationTrapDispatchWindow : DispatchWindowSingletone<InvestigationTrapDispatchWindow>
{
	[UnityEngine.SerializeField]
	private DetectiveCardList CardList;

	public override bool UsesDetectiveCardList
	{
		get
		{
			return true;
		}
	}

	protected override void OnOpen()
	{
		CardList.Show(null, null, false);
	}

	protected override void OnInitialize(Assignment assignment)
	{
		InvestigationTrap investigationTrap = assignment as InvestigationTrap;
		for (int i = 0; i < base.Slots.Length; i++)
		{
			base.Slots[i].SlotEnabled = i < investigationTrap.MaxCops;
		}
	}

	public override void Close()
	{
		CardList.Hide(delegate
		{
			base.Close();
		});
	}
}
