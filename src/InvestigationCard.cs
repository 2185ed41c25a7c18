/*
 * Renders one investigation as a card. The public Initialize stores the investigation, and the
 * private Initialize fills in the title, the frame count or solved banner, the portraits and the
 * buttons from it. The details and detectives buttons open shared singleton windows and pass them
 * a callback that rebuilds the card from the stored investigation. Archive marks the investigation
 * archived, greys out and disables the card, and hands selection to a sibling. The public
 * Initialize must run before any other public method, since each of them reads the stored
 * investigation.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InvestigationCard : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI Title;
    [SerializeField]
    private GameObject InfoObject;
    [SerializeField]
    private GameObject CaseSolvedObject;
    [SerializeField]
    private TextMeshProUGUI NumFrames;
    [SerializeField]
    private Image[] Portraits;
    [SerializeField]
    private TextMeshProUGUI ExtraDetectivesCount;
    [SerializeField]
    private Material GrayscaleMaterial;
    [SerializeField]
    [Space(20)]
    private GameObject DetailsButton;
    [SerializeField]
    private GameObject DetectivesButton;
    [SerializeField]
    private GameObject ArchiveButton;
    [SerializeField]
    private GameObject ArrestButton;

    [NonSerialized]
    private Investigation investigation;

    public void Initialize(Investigation investigation)
    {
        this.investigation = investigation;

        Initialize();
    }

    private void Initialize()
    {
        Title.text = investigation.Title;
        if (investigation.SequenceIsSolved)
        {
            CaseSolvedObject.SetActive(true);
            InfoObject.SetActive(false);
        }
        else
        {
            CaseSolvedObject.SetActive(false);
            InfoObject.SetActive(true);

            NumFrames.text = investigation.FramesFound.Count.ToString();
        }

        // Slot 0 is reserved for the lead detective and the rest for other detectives, so
        // Portraits needs at least one element. The lead stays visible even when the case is
        // solved.
        var leadPortrait = Portraits[0];
        if (investigation.LeadDetective != null)
        {
            leadPortrait.gameObject.SetActive(true);
            leadPortrait.transform.parent.GetComponent<Image>().color =
                investigation.LeadDetective.GetKnownPoliticalView(false).GetColor();
            leadPortrait.sprite = investigation.LeadDetective.Portrait;
        }
        else
        {
            leadPortrait.gameObject.SetActive(false);
        }

        List<Employee> detectives = new List<Employee>();
        // A solved case leaves this list empty, so every slot after the lead gets hidden.
        if (!investigation.SequenceIsSolved) detectives.AddRange(investigation.Detectives);

        for (int i = 0; i < Portraits.Length - 1; i++)
        {
            var portrait = Portraits[i + 1];

            if (detectives.Count > i)
            {
                portrait.gameObject.SetActive(true);
                portrait.transform.parent.GetComponent<Image>().color = detectives[i].GetKnownPoliticalView(false).GetColor();
                portrait.sprite = detectives[i].Portrait;
            }
            else
            {
                portrait.gameObject.SetActive(false);
                // Empty slots reset their frame to neutral so a rebuilt card keeps no colour from
                // an earlier detective.
                portrait.transform.parent.GetComponent<Image>().color = PoliticalViewTypes.Neutral.GetColor();
            }
        }

        // On overflow the last slot gives way to a +N counter. With 4 portraits and 5 detectives,
        // slots 1 and 2 show detectives, slot 3 is hidden, and the text reads +3, which is 5 minus
        // 2.
        if (detectives.Count > Portraits.Length - 1)
        {
            var portrait = Portraits[Portraits.Length - 1];
            portrait.gameObject.SetActive(false);
            portrait.transform.parent.GetComponent<Image>().color = PoliticalViewTypes.Neutral.GetColor();

            ExtraDetectivesCount.gameObject.SetActive(true);
            ExtraDetectivesCount.text = "+" + (detectives.Count - (Portraits.Length - 2));
        }
        else
        {
            ExtraDetectivesCount.gameObject.SetActive(false);
        }

        DetailsButton.SetActive(!investigation.SequenceIsSolved);
        DetectivesButton.SetActive(!investigation.SequenceIsSolved);
        ArchiveButton.SetActive(!investigation.SequenceIsSolved);
        ArrestButton.SetActive(investigation.SequenceIsSolved);
    }

    public void ShowDetails()
    {
        // The callback rebuilds this card from the stored investigation so changes made in the
        // screen appear on it.
        InvestigationScreen.Instance.Show(investigation, () => { Initialize(investigation); });
    }

    public void ShowDetectives()
    {
        InvestigationDetectivesWindow.Instance.Show(investigation, () => { Initialize(investigation); });
    }

    public void Archive()
    {
        investigation.Archive();

        GetComponent<Button>().interactable = false;
        foreach (var image in GetComponentsInChildren<Image>())
        {
            image.material = GrayscaleMaterial;
        }

        // Selection moves to a sibling before the group's navigation is rebuilt around the now
        // non-interactable card.
        LayoutUtils.SelectNextObjectInSiblings(transform);

        GetComponentInParent<UIGroupNavigation>().ForceFixNavigation();
    }

    public void ArrestTheSuspects()
    {
        // Only closes the investigations window; nothing on the investigation is changed here.
        InvestigationsWindow.Instance.Close();
    }
}
