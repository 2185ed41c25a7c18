/*
 * Fires the White, Red or Green trigger on this object's Animator, which Awake caches, so the
 * flash methods need Awake to have run first.
 */
using UnityEngine;

public class WCScreenFlash : MonoBehaviour
{
	
	private Animator animator;

	/// <summary>
	/// Hashed once for all instances, so each trigger call skips a string lookup.
	/// </summary>
	private static int WhiteHash = Animator.StringToHash ("White");
	private static int RedHash = Animator.StringToHash ("Red");
	private static int GreenHash = Animator.StringToHash ("Green");

	public void FlashWhite ()
	{
		animator.SetTrigger (WhiteHash);
	}

	public void FlashRed ()
	{
		animator.SetTrigger (RedHash);
	}

	public void FlashGreen ()
	{
		animator.SetTrigger (GreenHash);	
	}

	void Awake ()
	{
		animator = GetComponent<Animator> ();
	}
	
}
