/*
 * Holds blur and eye-opening values, editable in the inspector or by animation, and pushes them
 * out on every LateUpdate and inspector edit. While playing they go to StoryScenePlayer. In the
 * editor they go straight to the assigned preview effects.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StoryEffectAnimator : MonoBehaviour {

    [SerializeField]
    [Range(0, 1)]
    private float BlurAmount;

    [SerializeField]
    private EyesImageEffect EditModeEyeEffect;
    [SerializeField]
    private UnityStandardAssets.ImageEffects.BlurOptimized EditModeBlurEffect;

    [Range(0, 1)]
    [SerializeField]
    private float EyeOpenAmount = 1;


    private void OnValidate()
    {
        UpdateEffects();
    }

    private void LateUpdate()
    {
        UpdateEffects();
    }

    private void UpdateEffects()
    {
        if (Application.isPlaying)
        {
            StoryScenePlayer.EyeOpenAmount = EyeOpenAmount;
            StoryScenePlayer.BlurAmount = BlurAmount;
        }
        else
        {
            if (EditModeEyeEffect != null)
            {
                EditModeEyeEffect.EyeOpenAmount = EyeOpenAmount;
            }

            if (EditModeBlurEffect != null)
            {
                // At 0.25 the blur size is 0.75 and the blend 0.5. The blend caps at 1 from 0.5
                // upward, and at 0 the effect is switched off.
                EditModeBlurEffect.blurSize = BlurAmount * 3;
                EditModeBlurEffect.blend = Mathf.Clamp01(BlurAmount * 2);
                EditModeBlurEffect.enabled = BlurAmount > 0;
            }
        }
    }
}
