using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Intermediary layer between standard UI controls (Button, Selectable) and the code that contains their actual behaviour.
/// This allows us to have a common interface for things that do similar things but are not exactly the same.
/// The way things are clicked and selected and the animation that happens is up to the child classes that will contain most of the logic
/// </summary>
public class ListUIItem : MonoBehaviour,
	IPointerClickHandler, IPointerExitHandler, IEventSystemHandler, ISelectHandler, IPointerEnterHandler, IDeselectHandler
{
	// Fields
	////////////////////////////////////////

	private Selectable			selectable;
	/// <summary>
	/// True when the selectable is a Button. Clicks then arrive through onClick, so OnPointerClick
	/// returns early and OnClick is not called twice.
	/// </summary>
	private bool				ignoreOnPointerClick;

	// Properties
	////////////////////////////////////////

	public bool IsSelected
	{
		get
		{
			// Needs EventSystem.current to be non-null.
			return ( EventSystem.current.currentSelectedGameObject == this.gameObject );
		}

		set
		{
			// Setting false clears the selection only when this object holds it, so it never
			// steals another object's selection.
			if ( IsSelected == value )
				return;

			if ( value )
				EventSystem.current.SetSelectedGameObject ( gameObject );
			else
				EventSystem.current.SetSelectedGameObject ( null );
		}
	}


	public bool IsInteractable
	{
		get { return this.selectable.interactable; }
		set { this.selectable.interactable = value; }
	}



	// Event Handling
	////////////////////////////////////////

	void IPointerEnterHandler.OnPointerEnter ( PointerEventData eventData )
	{
		this.OnPointerEnter ( );
	}

	void IPointerExitHandler.OnPointerExit ( PointerEventData eventData )
	{
		this.OnPointerExit ( );
	}

	void ISelectHandler.OnSelect ( BaseEventData eventData )
	{
		this.OnSelect ( );
	}

	void IDeselectHandler.OnDeselect ( BaseEventData eventData )
	{
		this.OnDeselect ( );
	}

	void IPointerClickHandler.OnPointerClick ( PointerEventData eventData )
	{
		// Non-button selectables get their click here, and only while interactable.
		if ( this.ignoreOnPointerClick || !this.selectable.interactable )
			return;

		this.OnClick ( );
	}



	// Manually control selection of items
	////////////////////////////////////////

	public void Select ( )
	{
		EventSystem.current.SetSelectedGameObject ( gameObject );
	}

	public void Deselect ( )
	{
		if ( this.IsSelected )
			EventSystem.current.SetSelectedGameObject ( null );
	}



	// Item Interaction
	////////////////////////////////////////

	protected virtual void OnClick ( )
	{

	}

	protected virtual void OnPointerEnter ( )
	{
		// Hovering selects the item, so pointer and navigation share one highlight.
		if ( !this.selectable.interactable )
			return;

		IsSelected = true;
	}

	protected virtual void OnPointerExit ( )
	{
		if ( !this.selectable.interactable )
			return;

		IsSelected = false;
	}

	protected virtual void OnSelect ( )
	{

	}

	protected virtual void OnDeselect ( )
	{

	}



	// Lifeycle
	////////////////////////////////////////

	protected virtual void Awake ( )
	{
		// A Selectable on the same object is required. IsInteractable and the pointer handlers
		// dereference it.
		this.selectable = GetComponent<Selectable> ( );

		var button = this.selectable as Button;
		if ( button != null )
		{
			button.onClick.AddListener ( OnClick );
			this.ignoreOnPointerClick = true;
		}			
	}
}
