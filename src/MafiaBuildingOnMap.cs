/*
 * Map building for the mafia, clickable only when the mafia has been introduced and not
 * eliminated, and its new-mafia state matches this building's serialized `NewMafia` flag. Clicking
 * it opens the mafia services window, which is preloaded on `Enable`.
 */
using UnityEngine;

public class MafiaBuildingOnMap : ClickableBuildingSingleton<MafiaBuildingOnMap>
{
	[SerializeField]
	private bool NewMafia;

	protected override bool IsAvailable
	{
		get
		{
			return GameManager.State.Mafia.IsIntroduced && 
				   !GameManager.State.Mafia.IsEliminated &&
				   GameManager.State.Mafia.IsNewMafia == NewMafia;
		}
	}

	public override void Enable()
	{
		base.Enable();
		MafiaServicesWindow.PreloadWindow();
	}

	protected override void OnClick()
	{
		MafiaServicesWindow.Instance.Open();
	}
}
