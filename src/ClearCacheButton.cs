/*
 * Clears the asset cache when the button is pressed, then shows "Cache Cleared" on the label for
 * one second before restoring "Clear Cache".
 */
using System.Collections;
using TMPro;
using UnityEngine;

class ClearCacheButton : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI Text;

    public void ClearCache()
    {
        StartCoroutine(ClearCacheCoroutine());
    }

    private IEnumerator ClearCacheCoroutine()
    {
        AssetServerConnector.ClearCache();
        Text.text = "Cache Cleared";
        yield return new WaitForSeconds(1);
        Text.text = "Clear Cache";
    }
}
