/*
 * Fades to the target snapshot while enabled and back to default on disable, over BlendTime.
 */
using UnityEngine;

public class AudioSnapshotForObject : AudioSnapshotBlender
{
  [SerializeField]
  private float BlendTime = 1f;

  private void OnEnable ()
  {
    FadeToTarget(BlendTime);
  }

  private void OnDisable ()
  {
    FadeToDefault(BlendTime);
  }
}
