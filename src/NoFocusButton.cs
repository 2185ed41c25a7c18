using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Button whose click is handled by OnClick and which never keeps the selection focus
/// </summary>
[RequireComponent(typeof(Button))]
public class NoFocusButton : MonoBehaviour
{
	protected Button Button { get; private set; }


	protected virtual void Awake ( )
	{
		Button = GetComponent<Button> ( );
		Button.onClick.AddListener ( OnClick );
	}

	protected virtual void OnClick ( )
	{
	}

	/// <summary>
	/// Clears the selection on every frame this object holds it, so navigation and submit never
	/// stay here. Pointer clicks still reach OnClick.
	/// </summary>
	private void Update ( )
	{
		if ( EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject )
			EventSystem.current.SetSelectedGameObject ( null );
	}
}
