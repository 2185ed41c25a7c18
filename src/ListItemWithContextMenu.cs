/*
 * Turns a list item into a button that opens its own context menu, and handles pointer events for
 * it while the menu is open. OnClick shows the menu and disables every sibling item whose button
 * is still interactable, keeping them in deactivatedItems. From then on Update watches for Cancel
 * and mouse clicks, and OnScroll watches for scrolling in a parent ScrollRect. Either way
 * DeactivateMenu hides the menu and re-enables exactly the recorded siblings. A click on one of
 * those siblings is passed on to it as its own click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ListItemWithContextMenu : ListUIItem
{
	public bool IgnoreClick { get; set; }


	[SerializeField]
	private Animator ButtonAnimator;
	[SerializeField]
	private Button Button;
	[SerializeField]
	private ListItemContextMenu ContextMenu;
	[SerializeField]
	private UnityEvent OnMenuOpen;

	private bool menuActivated;
	private bool justEnabled;
	private List<ListItemWithContextMenu> deactivatedItems = new List<ListItemWithContextMenu> ( );
	private List<RaycastResult> raycastResults = new List<RaycastResult> ( 10 );
	private PointerEventData rayCastPointer;

	private static int isActivatedHandle = Animator.StringToHash ( "IsActivated" );


	protected override void Awake ( )
	{
		base.Awake ( );

		// Only a ScrollRect above this item is hooked, so scrolling closes an open menu; with
		// none, the menu closes only through Cancel, clicks or selection.
		var parentScroll = GetComponentInParent<ScrollRect> ( );
		if ( parentScroll != null )
			parentScroll.onValueChanged.AddListener ( OnScroll );
	}

	protected override void OnClick ( )
	{
		// Stops a second open while the menu is active or still visible, so the sibling list is
		// not rebuilt mid-use.
		if ( menuActivated || ContextMenu.IsVisisble || IgnoreClick )
			return;

		menuActivated = true;

		ContextMenu.gameObject.SetActive ( true );
		ContextMenu.Show ( );
		OnMenuOpen.Invoke ( );

		if ( ButtonAnimator != null )
			ButtonAnimator.SetBool ( isActivatedHandle, true );

		// Only siblings that are interactable right now are disabled and recorded, so siblings
		// that were already disabled stay disabled after the menu closes.
		deactivatedItems.Clear ( );
		foreach ( var item in transform.parent.GetComponentsInChildren<ListItemWithContextMenu> ( ) )
			if ( item != this && item.Button.interactable )
			{
				item.DisbleItem ( );
				deactivatedItems.Add ( item );
			}

		// A fake pointer-enter keeps this button in its highlighted state while the menu covers
		// it.
		Button.OnPointerEnter ( new PointerEventData ( EventSystem.current ) );
	}

	internal void OnItemSelected ( )
	{
		DeactivateMenu ( );
		if ( gameObject.activeInHierarchy && Button.interactable )
			Button.Select ( );
	}

	protected override void OnPointerEnter ( )
	{
		if ( menuActivated || ContextMenu.IsVisisble )
			return;

		base.OnPointerEnter ( );
	}

	protected override void OnPointerExit ( )
	{
		if ( menuActivated || ContextMenu.IsVisisble )
		{
			// Sends enter back to the button so it keeps its highlight while the menu is open.
			GetComponent<Button> ( ).OnPointerEnter ( new PointerEventData ( EventSystem.current ) );
			return;
		}

		base.OnPointerExit ( );
	}

	private void OnScroll ( Vector2 value )
	{
		if ( menuActivated )
			DeactivateMenu ( );
	}

	private void DisbleItem ( )
	{
		Button.interactable = false;
	}

	private void EnabledItem ( )
	{
		Button.interactable = true;
		// Update skips mouse clicks while this flag is set, so the press that closed another
		// item's menu is not handled again; it is cleared at the end of an Update pass with the
		// menu open.
		justEnabled = true;
	}

	private void Update ( )
	{
		if ( !menuActivated || !ContextMenu.IsVisisble )
			return;

		if ( InputManager.GetButtonDown ( "Cancel" ) )
		{
			DeactivateMenu ( );
			IsSelected = true;
		}

		// GetItemUnderMouse returns this for a hit inside this item's own menu; that click is left
		// for the menu to handle.
		if ( Input.GetMouseButtonDown ( 0 ) && !justEnabled )
		{
			var item = GetItemUnderMouse ( );
			if ( item != this )
			{
				DeactivateMenu ( );
				if ( item != null )
					item.OnClick ( );
				else
				{
					// This second raycast runs after DeactivateMenu has emptied deactivatedItems,
					// so no sibling can match here any more.
					item = GetItemUnderMouse ( );
					if ( item != null )
						item.OnClick ( );
				}
			}
		}

		justEnabled = false;
	}

	private void DeactivateMenu ( )
	{
		menuActivated = false;
		if ( ButtonAnimator != null )
			ButtonAnimator.SetBool ( isActivatedHandle, false );

		ContextMenu.Hide ( );
		foreach ( var item in deactivatedItems )
		{
			item.EnabledItem ( );
			item.Button.OnPointerExit ( new PointerEventData ( EventSystem.current ) );
		}

		deactivatedItems.Clear ( );
	}

	private ListItemWithContextMenu GetItemUnderMouse ( )
	{
		if ( rayCastPointer == null )
			rayCastPointer = new PointerEventData ( EventSystem.current );

		rayCastPointer.position = Input.mousePosition;
		raycastResults.Clear ( );
		EventSystem.current.RaycastAll ( rayCastPointer, raycastResults );

		foreach ( var result in raycastResults )
		{
			// A hit on any object under this item's own menu counts as this item.
			var contextMenu = result.gameObject.GetComponentInParent<ListItemContextMenu> ( );
			if ( contextMenu == ContextMenu )
				return this;

			var listItem = result.gameObject.GetComponentInParent<ListItemWithContextMenu> ( );
			// Only siblings that this menu disabled are returned.
			if ( listItem != null && deactivatedItems.Contains ( listItem ) )
				return listItem;
		}

		return null;
	}

	private bool IsThisObjectHierarchy ( GameObject g )
	{
		if ( g == gameObject )
			return true;

		if ( g.transform.parent != null )
			return IsThisObjectHierarchy ( g.transform.parent.gameObject );
		else
			return false;
	}

	private void Reset ( )
	{
		ButtonAnimator = GetComponent<Animator> ( );
		Button = GetComponent<Button> ( );
	}
}
