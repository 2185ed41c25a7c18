/*
 * Pulls this object's transform toward a pose captured from another transform, after animation has
 * run each frame. InitializeTargetTransform snaps to the target and stores its world position,
 * rotation and local scale; LateUpdate then blends toward that stored pose by Factor, and does
 * nothing before initialization or while Factor is zero.
 */
using UnityEngine;

public class AnimationOverride : MonoBehaviour
{
  // Properties
  [Range(0f, 1f)]
  [SerializeField]
  private float Factor;

  // System
  private Vector3 position;
  private Quaternion rotation;
  private Vector3 scale;
  private bool initialized;

  public void InitializeTargetTransform (Transform target)
  {
    transform.position = this.position = target.position;
    transform.rotation = this.rotation = target.rotation;
    transform.localScale = this.scale = target.localScale;
    initialized = true;
  }

  private void LateUpdate ()
  {
    if (Factor == 0f || !initialized)
    {
      return;
    }
    var p = transform.position;
    var r = transform.rotation;
    var s = transform.localScale;
    // With Factor 1 the object is pinned to the stored pose; with 0.5 it moves halfway from
    // wherever animation put it this frame.
    transform.position = Vector3.Lerp(p, position, Factor);
    transform.rotation = Quaternion.Lerp(r, rotation, Factor);
    transform.localScale = Vector3.Lerp(s, scale, Factor);
  }
}
