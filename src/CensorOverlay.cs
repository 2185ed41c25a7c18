/*
 * Shows the overlay image on enable only when the build's CensorSexualContent flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CensorOverlay : MonoBehaviour
{
  [SerializeField]
  private Image Overlay;

  private void Reset ()
  {
    Overlay = GetComponent<Image>();
  }

  private void OnEnable ()
  {
    Overlay.enabled = BuildInfo.Instance.CensorSexualContent;
  }
}
