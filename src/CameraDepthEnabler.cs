/*
 * Sets the camera to produce a depth-normals texture when the component wakes.
 */
using UnityEngine;

public class CameraDepthEnabler : MonoBehaviour
{
  [SerializeField]
  private Camera Camera;

  private void Reset ()
  {
    Camera = GetComponent<Camera>();
  }

  private void Awake ()
  {
    Camera.depthTextureMode = DepthTextureMode.DepthNormals;
  }
}
