/*
 * Controls the marker at the front of a drawn route: it moves the marker, turns Root to face the
 * direction of travel, and switches the headlights on and off. Show and Hide drive an IsVisible
 * animator bool. Hide schedules DisableMethod half a second later to deactivate the object, and
 * Show cancels that pending call so that a quick hide followed by a show does not leave the object
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouteHead : MonoBehaviour
{
	[SerializeField]
	private Transform Root;

	[SerializeField]
	private Image Background;

	[SerializeField]
	private Animator HeadLightAnimator;

	[SerializeField]
	private Image RouteEndImage;

	private static int IsVisibleHash = Animator.StringToHash("IsVisible");

	private static int IsOnHash = Animator.StringToHash("IsOn");

	private Vector3? previousTowardsTarget;

	private bool isVisible;

	public Color Color
	{
		get { return Background.color; }
		set { Background.color = value; }
	}

	public Color RouteEndColor
	{
		get { return RouteEndImage.color; }
		set { RouteEndImage.color = value; }
	}

	public void SetPosition(Vector3 position, Vector3 target, bool smooth, bool goingBack)
	{
		transform.localPosition = position;
		UpdateHeading(position, target, smooth);

		if (goingBack)
		{
			HideLights();
		}

		else
		{
			ShowLights();
		}
	}

	public void Show()
	{
		if (isVisible)
			return;

		{
			CancelInvoke("DisableMethod");
			isVisible = true;
			gameObject.SetActive(true);
			GetComponent<Animator>().SetBool(IsVisibleHash, true);
		}

		HeadLightAnimator.SetBool(IsOnHash, true);
		ShowLights();
	}

	public void Hide()
	{
		if (!isVisible)
			return;

		isVisible = false;
		GetComponent<Animator>().SetBool(IsVisibleHash, false);
		Invoke("DisableMethod", 0.5f);
		HideLights();
	}
		
	private void UpdateHeading(Vector3 position, Vector3 target, bool smooth)
	{
		// When the marker is scaled to zero, the direction calculation is skipped.
		if (transform.localScale.x < float.Epsilon)
			return;

		// The target comes in the parent's local space and is turned into world space to compare
		// with transform.position; the y component is then divided by the vertical scale.
		target = transform.parent.TransformPoint(target);
		var towards = target - transform.position;
		towards.y /= transform.localScale.y;

		if (smooth && previousTowardsTarget.HasValue)
		{
			// Each smoothed call moves the heading 20% of the way towards the new direction.
			towards = Vector3.Lerp(previousTowardsTarget.Value, towards, 0.2f);
		}

		// Very short vectors are skipped and the last heading is kept, since LookRotation cannot
		// use a near-zero direction.
		if (towards.magnitude > 0.01f)
		{
			Root.rotation = Quaternion.LookRotation(towards);
			previousTowardsTarget = towards;
		}
	}

	private void ShowLights()
	{
		// Headlights appear only at FX quality 2 or higher; below that their object is kept
		// inactive.
		if (GameSettings.Current.FXQuality >= 2)
		{
			if (!HeadLightAnimator.gameObject.activeSelf)
			{
				HeadLightAnimator.gameObject.SetActive(true);
				HeadLightAnimator.SetBool(IsOnHash, true);
			}
		}
		else
		{
			HeadLightAnimator.gameObject.SetActive(false);
		}
	}

	private void HideLights()
	{
		if (HeadLightAnimator.gameObject.activeSelf)
		{
			HeadLightAnimator.SetBool(IsOnHash, false);
		}
	}

	private void DisableMethod()
	{
		isVisible = false;
		gameObject.SetActive(false);
	}
}
