/*
 * Cycles keyboard or gamepad focus through a fixed set of navigation groups with the Next and
 * Previous buttons, wrapping at both ends. Only the group at index is active. Index goes back to 0
 * each time the object is enabled. Input is acted on only while the owning window has focus, or
 * when there is no window and none is open.
 */
using UnityEngine;

public class NavigationGroupSwitcher : MonoBehaviour
{
	[SerializeField]
	private UIGroupNavigation[] Groups;

	private BaseWindow window;
	private int index;


	private void Awake ()
	{
		window = GetComponent<BaseWindow>();
		if ( !window )
			window = GetComponentInParent<BaseWindow>();
	}

	private void OnEnable ()
	{
		index = 0;
	}

	private void Update ()
	{
		if ( !HasFocus )
			return;

		if ( InputManager.GetButtonDown ( "Next" ) )
		{
			DeactivateCurrentGroup();

			// With 3 groups, Next from index 2 wraps to 0, and Previous from 0 goes to 2.
			++index;
			if ( index > Groups.Length - 1 )
				index = 0;

			ActivateCurrentGroup();
		}
		else if ( InputManager.GetButtonDown ( "Previous" ) )
		{
			DeactivateCurrentGroup();

			--index;
			if ( index < 0 )
				index = Groups.Length - 1;

			ActivateCurrentGroup();
		}

		// Turns the current group back on if something else deactivated it, for example on the
		// first frame after enabling.
		if ( !Groups[ index ].IsActivated )
			ActivateCurrentGroup();
	}

	private void DeactivateCurrentGroup ()
	{
		Groups[ index ].Deactivate ();
	}

	private void ActivateCurrentGroup ()
	{
		Groups[ index ].Activate( false );
	}

	private bool HasFocus
	{
		get
		{
			// An unclosed topmost window or an exclusive input holder takes focus away from the
			// groups.
			if ( WindowManager.LastTopMost != null && !WindowManager.LastTopMost.CompletelyClosed )
				return false;

			if ( InputManager.ExclusiveFocusHolder != null )
				return false;

			if ( window != null )
				return window.HasFocus && window.CompletelyOpen;
			else
				// If there is no BaseWindow component this method will check that no windows is open
				return !WindowManager.AnyWindowOpen;
		}
	}
}
