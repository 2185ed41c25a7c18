/*
 * Map building for the labour union, available when the game state says so; clicking it opens the
 * labour union services window, which is preloaded on `Enable`.
 */
using UnityEngine;

public class LabourUnionBuildingOnTheMap : ClickableBuildingSingleton<LabourUnionBuildingOnTheMap>
{
	protected override bool IsAvailable
	{
		get
		{
			return GameManager.State.LabourUnion.IsAvailable;
		}
	}

	public override void Enable()
	{
		base.Enable();
		LabourUnionServicesWindow.PreloadWindow();
	}

	protected override void OnClick()
	{
		// Uses the lazily loaded instance, which may already be loaded by the preload in `Enable`.
		LabourUnionServicesWindow.Instance.Open();
	}
}
