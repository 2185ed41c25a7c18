/*
 * Map building whose `IsAvailable` is always false, so `Enable` leaves its button
 * non-interactable, and its click handler does nothing.
 */
using UnityEngine;

public class RobespiereBuildingOnTheMap : ClickableBuildingSingleton<RobespiereBuildingOnTheMap>
{
	protected override bool IsAvailable
	{
		get
		{
			return false;
		}
	}

	public override void Enable()
	{
		base.Enable();
	}

	protected override void OnClick()
	{
	}
}
