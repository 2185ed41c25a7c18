/*
 * Shows a publisher title and then a developer title during configured time windows of the intro,
 * and hides the title root outside them. UpdateTitles is called with the video time each frame.
 * Each title's text is built and the root activated only on the first frame inside that title's
 * window.
 */
using TMPro;
using UnityEngine;

public class IntroVideoTitles : MonoBehaviour {
    [SerializeField]
    private GameObject TitlesRoot;
    [SerializeField]
    private TextMeshProUGUI Text;

    [SerializeField]
    private float PublisherTitleStartTime;
    [SerializeField]
    private float PublisherTitleEndTime;

    [SerializeField]
    private float DeveloperTitleStartTime;
    [SerializeField]
    private float DeveloperTitleEndTime;

    private bool publisherSet = false;
    private bool developerSet = false;

    private void Awake() {
        TitlesRoot.gameObject.SetActive(false);
        publisherSet = false;
        developerSet = false;
    }

    private void Start() {
        UpdateTitles(0);
    }

    public void UpdateTitles(float time) {
        // When the two windows overlap, the publisher title takes priority.
        if (time >= PublisherTitleStartTime && time <= PublisherTitleEndTime) {
            SetPubliserTitle();
        } else if (time >= DeveloperTitleStartTime && time <= DeveloperTitleEndTime) {
            SetDeveloperTitle();
        } else {
            TitlesRoot.gameObject.SetActive(false);
        }
    }

    private void SetPubliserTitle() {
        if (publisherSet) {
            return;
        }

        publisherSet = true;
        TitlesRoot.gameObject.SetActive(true);
        // The localized template's two placeholders are filled with the publisher names. Each name
        // is wrapped in a rich-text font tag so it renders in the Roboto-Black SDF font.
        Text.text = string.Format(TextDatabase.GetLocalizedText("IntroPublisherTitle"), "<font=\"Roboto-Black SDF\">" + TextDatabase.GetLocalizedText("PublisherName1") + "</font>", "<font=\"Roboto-Black SDF\">" + TextDatabase.GetLocalizedText("PublisherName2") + "</font>");
    }

    private void SetDeveloperTitle() {
        if (developerSet) {
            return;
        }

        developerSet = true;
        TitlesRoot.gameObject.SetActive(true);
        Text.text = string.Format(TextDatabase.GetLocalizedText("IntroDeveloperTitle"), "<font=\"Roboto-Black SDF\">" + TextDatabase.GetLocalizedText("DeveloperName") + "</font>");
    }
}
