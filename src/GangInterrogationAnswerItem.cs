/*
 * Shows an answer line through two Animator bools. Showing while already visible hides the old
 * text for 0.3 s before swapping it. Show and Hide rely on the animator that Awake caches.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class GangInterrogationAnswerItem : MonoBehaviour {
	[SerializeField]
	private TextMeshProUGUI Text;
	
	private Animator animator;
	
	private bool isVisible;

	private void Awake() {
		this.animator = this.GetComponent<Animator>();
	}

	public void Show(string text) {
		if (this.isVisible) {
			// Each call starts its own coroutine, so rapid calls overlap and the last to finish
			// sets the text.
			base.StartCoroutine(this.ShowNewText(text));
		} else {
			this.Text.text = text;
			this.animator.SetBool("TextIsVisible", true);
			this.animator.SetBool("IsVisible", true);
			this.isVisible = true;
		}
	}

	public void Hide() {
		// TextIsVisible stays true, so the next Show from hidden sets the text directly.
		this.isVisible = false;
		this.animator.SetBool("IsVisible", false);
	}

	private IEnumerator ShowNewText(string text) {
		this.animator.SetBool("TextIsVisible", false);
		yield return new WaitForSeconds(0.3f);
		this.Text.text = text;
		this.animator.SetBool("TextIsVisible", true);
	}
}
