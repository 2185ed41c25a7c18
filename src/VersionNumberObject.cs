/*
 * Writes the build's version number into the text label once, in Awake.
 */
using UnityEngine;
using TMPro;

public class VersionNumberObject : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI Text;

    private void Awake()
    {
        Text.text = "Version: " + BuildInfo.Instance.VersionNumber;
    }
}
