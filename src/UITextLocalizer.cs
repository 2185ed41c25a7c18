/*
 * Sets a TextMeshPro label to the localized string for TextId on every enable and whenever
 * Localize is called, doing nothing until the game settings have loaded.
 */
using UnityEngine;
using TMPro;

public class UITextLocalizer : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI Text;
    [SerializeField]
    [InspectorButton("Create Sheet Entry", "CreateSheetEntry")]
    private string TextId;

    private void Reset()
    {
        Text = GetComponent<TextMeshProUGUI>();
    }

    private void OnEnable()
    {
        Localize();
    }

    public void Localize()
    {
        if (Text == null || TextId == null || !GameSettings.Loaded)
            return;
        Text.text = TextDatabase.GetLocalizedText(TextId);
    }
}
