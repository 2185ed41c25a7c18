/*
 * Drives one option label's animator between left, right and center positions and exposes its
 * text. The IsLeft and IsRight bools are set as a pair, so both are true only if something outside
 * these methods sets them. IsInTransition reports on base layer 0 only.
 */
using TMPro;
using UnityEngine;

public class OptionsListItem : MonoBehaviour
{
	public string Text
	{
		get { return this.TextMesh.text; }
		set { this.TextMesh.text = value; }
	}

	public bool IsInTransition
	{
		get
		{
			return Animator.IsInTransition ( 0 );
		}
	}


	[SerializeField]
	private Animator Animator;
	[SerializeField]
	private TextMeshProUGUI TextMesh;


	private static int IsLeftParam = Animator.StringToHash ( "IsLeft" );
	private static int IsRightParam = Animator.StringToHash ( "IsRight" );
	private static int GoCenteraram = Animator.StringToHash ( "GoCenterImmediately" );


	public void GoToLeft ( )
	{
		Animator.SetBool ( IsLeftParam, true );
		Animator.SetBool ( IsRightParam, false );
	}

	public void GoToRight ( )
	{
		Animator.SetBool ( IsLeftParam, false );
		Animator.SetBool ( IsRightParam, true );
	}

	public void GoToCenter ( )
	{
		Animator.SetBool ( IsLeftParam, false );
		Animator.SetBool ( IsRightParam, false );
	}

	public void GoToCenterImmediately ( )
	{
		// The trigger snaps to center, and clearing both bools keeps the state machine at center
		// afterwards.
		Animator.SetTrigger ( GoCenteraram );
		Animator.SetBool ( IsLeftParam, false );
		Animator.SetBool ( IsRightParam, false );
	}

	private void Reset ( )
	{
		// Fills the fields from this object's components when the component is reset in the
		// editor.
		Animator = GetComponent<Animator> ( );
		TextMesh = GetComponent<TextMeshProUGUI> ( );
	}
}
