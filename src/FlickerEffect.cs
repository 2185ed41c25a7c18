/*
 * Flickers a graphic by setting its alpha from Perlin noise, and optionally drives an overlay
 * material amount and a sound's volume from the same value.
 */
using UnityEngine;
using UnityEngine.UI;


public class FlickerEffect : MonoBehaviour
{
  [SerializeField]
  private Graphic Target;
  [SerializeField]
  private Graphic OverlayTarget;
  [SerializeField]
  private AudioSource NoiseSound;
  [SerializeField]
  private float Frequency = 1f;
  [SerializeField]
  private float ClampMin = 0.9f;
  [SerializeField]
  private float ClampMax = 1f;
  
  // System
  private float time;

  private void Update ()
  {
    time += Time.deltaTime * Frequency;
    float noise = Mathf.PerlinNoise(time, time);
    // Noise is mapped into ClampMin..ClampMax: with the defaults, noise 0.5 gives alpha 0.95.
    float a = Mathf.Lerp(ClampMin, ClampMax, noise);
    var c = Target.color;
    c.a = a;
    Target.color = c;
    if (OverlayTarget != null)
    {
      // The overlay amount rises as alpha falls: alpha 0.9 gives 0.6, alpha 1 gives 0.5.
      OverlayTarget.material.SetFloat("_OverlayAmount", 1.5f - a);
    }
    if (NoiseSound != null)
    {
      NoiseSound.volume = noise;
    }
  }
}
