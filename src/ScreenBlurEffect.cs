using UnityEngine;

/// <summary>
/// Class holding a public interface to turn on and off the overlay's screen blur effect. 
/// The class will check the game quality settings before blurring the background or not.
/// </summary>
public class ScreenBlurEffect : MonoBehaviour
{
	private static int IsBlurredHash = Animator.StringToHash("IsBlurred");

	public bool IsBlurred
	{
		get
		{
			return this.isBlurred;
		}

		set
		{
			// The requested state is stored even when quality blocks the blur, so the getter
			// reports the request, not what is shown.
			this.isBlurred = value;
			// FXQuality 0 never blurs. A later quality change only applies when this value is set
			// again.
			if ( this.isBlurred && GameSettings.Current.FXQuality >= 1 )
				this.ScreenBlur.SetBool ( ScreenBlurEffect.IsBlurredHash, true );
			else
				this.ScreenBlur.SetBool ( ScreenBlurEffect.IsBlurredHash, false );
		}
	}

	[SerializeField]
	private Animator ScreenBlur;

	private bool isBlurred;
}
