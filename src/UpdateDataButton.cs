/*
 * Debug button that reloads data through GoogleDataConnector, then downloads new assets, and
 * mirrors progress in its label. Clicks during a load are ignored.
 */
using TMPro;
using UnityEngine;

public class UpdateDataButton : MonoBehaviour
{
  [SerializeField] private TextMeshProUGUI Text;
  private bool isLoading;
  private bool downloadingAssets;
  /// <summary>
  /// Starting above one second makes the label read "Update Data" on the first idle frame.
  /// </summary>
  private float timeSinceSucccess = 100;

  public void UpdateData()
  {
    if (isLoading)
    {
      return;
    }

    isLoading = true;
    GoogleDataConnector.Instance.GetAllData(() => {
      downloadingAssets = true;
      AssetServerConnector.DownloadNewAssets(() =>
      {
        isLoading = false;
        downloadingAssets = false;
      });
    });
  }

  private void Update()
  {
    if (!string.IsNullOrEmpty(GoogleDataConnector.Instance.CurrentStatus))
    {
      if (downloadingAssets)
      {
        Text.text = "Downloading Assets";
      }
      else
      {
        Text.text = GoogleDataConnector.Instance.CurrentStatus;
      }
    }

    // After loading ends, the last status text stays visible for one second before the label
    // resets.
    if (!isLoading)
    {
      timeSinceSucccess += Time.deltaTime;
      if (timeSinceSucccess > 1)
      {
        Text.text = "Update Data";
      }
    }
    else
    {
      timeSinceSucccess = 0;
    }
  }
}
