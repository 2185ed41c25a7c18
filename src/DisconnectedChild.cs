/*
 * Keeps an object at another transform's world position and rotation without parenting, in edit
 * mode too. Without ConnectedParent it holds the stored Position and Rotation, which Reset
 * captures from its own transform.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DisconnectedChild : MonoBehaviour
{
  [SerializeField]
  private Transform ConnectedParent;
  [SerializeField]
  private Vector3 Position;
  [SerializeField]
  private Vector3 Rotation;
  [SerializeField]
  private bool EnabledInEditor = true;

  public void SetTarget (Transform target)
  {
    ConnectedParent = target;
  }

  private void Reset ()
  {
    Position = transform.position;
    Rotation = transform.eulerAngles;
  }

  private void LateUpdate ()
  {
    // Outside play mode, EnabledInEditor false leaves the object where it is.
    if (!Application.isPlaying && !EnabledInEditor)
    {
      return;
    }
    if (ConnectedParent != null)
    {
      // Only position and rotation are followed; scale is left alone.
      transform.position = ConnectedParent.position;
      transform.eulerAngles = ConnectedParent.eulerAngles;
    }
    else
    {
      transform.position = Position;
      transform.eulerAngles = Rotation;
    }
  }
}
