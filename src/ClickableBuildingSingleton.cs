/*
 * Stores the most recently awakened building of each subclass in a static `Instance`, which is
 * cleared when that object is destroyed.
 */
using UnityEngine;

public abstract class ClickableBuildingSingleton<T> : ClickableBuilding
{
	/// <summary>
	/// Static members of a generic class are separate for each `T`, so each building type has its
	/// own `Instance`.
	/// </summary>
	public static ClickableBuildingSingleton<T> Instance { get; set; }

	protected ClickableBuildingSingleton() { }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	private void OnDestroy()
	{
		Instance = null;
	}
}
