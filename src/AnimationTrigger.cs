/*
 * Fires an Animator trigger, either by a given name or, when that is null or empty, by the
 * serialized TriggerName.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour
{
  [SerializeField]
  private string TriggerName;

  [SerializeField]
  private Animator TargetAnimator;

  int? triggerHash;

  public void SetTrigger (string triggerName)
  {
    if (string.IsNullOrEmpty(triggerName))
    {
      // The hash is computed once and cached, so later changes to TriggerName are not seen.
      triggerHash = triggerHash ?? Animator.StringToHash(TriggerName);
      TargetAnimator.SetTrigger(triggerHash.Value);
    }
    else
    {
      TargetAnimator.SetTrigger(triggerName);
    }
  }
}
