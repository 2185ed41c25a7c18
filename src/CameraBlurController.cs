/*
 * Holds two blur flags in static state, one for the whole background and one for the map only. The
 * animators of the single live instance show these flags. Setters do nothing when no instance
 * exists or the value is unchanged. An animator is told to blur only when the effects quality
 * setting is at least 1, though the flag keeps the value that was asked for.
 */
using UnityEngine;

public class CameraBlurController : MonoBehaviour
{
	[SerializeField]
	private Animator MapBlur;
	[SerializeField]
	private Animator AllBackgroundBlur;

	private static bool isblurred;
	private static bool isMapblurred;

	private static CameraBlurController instance;
	private static int IsBlurredHash = Animator.StringToHash("IsBlurred");

	public static bool IsBlurred
	{
		get
		{
			return isblurred;
		}
		set
		{
			// With no instance the new value is dropped, not stored, so a later instance starts
			// from the old flag.
			if (instance == null || value == isblurred)
			{
				return;
			}
			isblurred = value;
			if (instance.AllBackgroundBlur != null)
			{
				instance.AllBackgroundBlur.SetBool(IsBlurredHash, value && GameSettings.Current.FXQuality >= 1);
			}
		}
	}

	public static bool IsMapBlurred
	{
		get
		{
			return isMapblurred;
		}
		set
		{
			if (instance == null || value == isMapblurred)
			{
				return;
			}
			isMapblurred = value;
			if (instance.MapBlur != null)
			{
				instance.MapBlur.SetBool(IsBlurredHash, value && GameSettings.Current.FXQuality >= 1);
			}
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		instance = null;
		// Resets the flags so that the next instance starts unblurred.
		isblurred = false;
		isMapblurred = false;
	}
}
