/*
 * Keeps this overlay across scene loads when BuildInfo enables the beta overlay; otherwise it
 * disables and destroys it immediately.
 */
using UnityEngine;

public class BuildVersionOverlay : MonoBehaviour
{
    private void Awake()
    {
        if (BuildInfo.Instance.ShowBetaOverlay)
        {
            DontDestroyOnLoad(transform.root.gameObject);
        }
        else
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
