/*
 * Shows a floating score label at a given position by setting its text and triggering the Show
 * animation.
 */
using UnityEngine;
using TMPro;

public class WCScore : MonoBehaviour 
{
	private static int ShowHash = Animator.StringToHash("Show");
	
	[SerializeField] private TextMeshProUGUI Text = null;

	private Animator animator = null;

	public void Show(int score, Vector2 position)
	{
		Text.text = "$ " + score;
		animator.SetTrigger(ShowHash);
		transform.position = position;
	}

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}
}
