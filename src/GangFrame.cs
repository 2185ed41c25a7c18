/*
 * A portrait frame for one gang member on the gang board. Initialize sets the frame's look and its
 * action buttons from the member's flags. A leader is scaled up and other members get a random
 * tilt. An unknown member cannot be clicked, and a member who is not caught is drawn in grayscale.
 * The action methods hand the work to other windows: the interrogation screen, the investigation
 * or dispatch windows, and the gang screen for arrests. Investigate, Arrest and EliminateGang do
 * nothing while a tutorial is showing. The top and bottom pin positions are exposed in world
 * space.
 */
using System;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GangFrame : MonoBehaviour
{
    /// <summary>
    /// Fetched in Awake from the same GameObject, so Initialize must run after Awake.
    /// </summary>
    private ListItemWithContextMenu contextMenu;
    [field: NonSerialized] private GangMember member;

    [SerializeField] private Image Image;
    [SerializeField] private Material GrayscaleMaterial;

    // Pins
    [SerializeField] private GameObject PinTop;
    [SerializeField] private GameObject PinBottom;

    /// <summary>
    /// World positions, read live from the pin transforms.
    /// </summary>
    public Vector3 TopPinPosition => PinTop.transform.position;
    public Vector3 BottomPinPosition => PinBottom.transform.position;

    // Menu
    [SerializeField] private GameObject MenuRoot;
    [SerializeField] private Transform Root;

    [Space(20)]
    [SerializeField] private GameObject LeaderNameObject;
    [SerializeField] private TextMeshProUGUI LeaderNameText;

    [SerializeField] private GameObject MemberNameObject;
    [SerializeField] private TextMeshProUGUI MemberNameText;

    [Space(20)]
    [SerializeField] private GameObject InterrogateButton;
    [SerializeField] private GameObject InvestigateButton;
    [SerializeField] private GameObject InvestigateIcon;

    [Space(20)]
    [SerializeField] private GameObject ArrestButton;
    [SerializeField] private TextMeshProUGUI ArrestButtonText;

    [Space(20)]
    [SerializeField] private GameObject EliminateButton;

    private void Awake()
    {
        contextMenu = GetComponent<ListItemWithContextMenu>();
    }

    public void Initialize(GangMember member)
    {
        this.member = member;

        if (member.IsLeader)
        {
            // A leader is enlarged by 1.3 on every axis and gets no random tilt.
            Root.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }
        else
        {
            RandomizeRotation();
        }

        LeaderNameObject.SetActive(member.IsLeader);

        MemberNameObject.SetActive(member.IsLeader == false);

        // The eliminate button appears only for a leader who has been caught.
        EliminateButton.SetActive(member.IsLeader && member.IsCaught);

        // For an unknown member, clicks are ignored, the button is disabled, and the method
        // returns early. The portrait, the names, the grayscale and the remaining buttons are left
        // as they were.
        if (member.IsKnown == false)
        {
            contextMenu.IgnoreClick = true;
            GetComponent<Button>().interactable = false;
            return;
        }

        // Known members are made interactable again, which undoes an earlier Disable or unknown
        // setup.
        GetComponent<Button>().interactable = true;
        
        // Interrogation is offered only when it is needed and has not already failed.
        InterrogateButton.SetActive(member.NeedsInterrogation && member.InterrogationFailed == false);

        InvestigateIcon.SetActive(member.IsUnderInvestigation);

        InvestigateButton.SetActive(member.CanBeInvestigated && member.IsCaught == false);
        // The button stays clickable while an investigation is running, so it can be reopened.
        // Otherwise it is clickable only if the shift is not finished and detectives are not
        // already on the way. Example: shift finished and no investigation running gives a
        // disabled button.
        InvestigateButton.GetComponent<Button>().interactable = (member.IsUnderInvestigation || (GameManager.State.ShiftFinished == false && member.DetectivesAreOnTheWay == false));

        ArrestButton.SetActive(member.CanBeArrestedForReward && member.IsLeader == false);
        // For a non-leader, arresting depends on the member two places earlier in Members: Index 3
        // checks Members[1]. For a leader, the IsLeader test short-circuits, so no list lookup
        // happens.
        ArrestButton.GetComponent<Button>().interactable = member.IsLeader || member.Gang.Members[member.Index-2].DetectivesAreOnTheWay == false;

        LeaderNameText.text = member.Name;
        
        MemberNameText.text = member.Name;

        if (member.IsKnown)
        {
            Image.sprite = member.Portrait;
        }

        // Every Image under Root, including Root's own, gets the grayscale material; nothing here
        // switches it back.
        if (member.IsCaught == false)
        {
            SetGrayScaleMaterial();
        }

        // The arrest label is the localized template filled with the member's reward, formatted as
        // money.
        ArrestButtonText.text = string.Format(TextDatabase.GetLocalizedText("GangMemberArrestButton"), TextFormatter.Money(member.ArrestReward));

        // Clicks are ignored when the member can neither be investigated nor has been caught.
        contextMenu.IgnoreClick = member.CanBeInvestigated == false && member.IsCaught == false;
    }

    public void Disable()
    {
        GetComponent<Button>().interactable = false;
    }

    public Transform GetRoot()
    {
        return Root;
    }

    public void Interrogate()
    {
        // A new interrogation is built from the member's gang, not from the member alone.
        var interrogation = new GangInterrogation(member.Gang);

        BaseWindowSingleton<GangInterrogationScreen>.Instance.Show(interrogation);
    }

    public void Investigate()
    {
        // Hack to prevent the player from starting the investigation during the tutorial
        if (GameManager.ShowingTutorial == true)
        {
            return;
        }

        BaseWindowSingleton<InvestigationsWindow>.Instance.Close();

        // The lookup runs only after the gang screen has closed. An existing investigation is
        // reopened only if its sequence is unsolved, so a solved one opens nothing. If no
        // investigation exists, one is added and the dispatch window is shown.
        BaseWindowSingleton<GangScreen>.Instance.Close(() =>
        {            
            var investigation = GameManager.State.Investigations[member.InvestigationId];

            if (investigation != null)
            {
                if (investigation.SequenceIsSolved == false)
                {
                    BaseWindowSingleton<InvestigationScreen>.Instance.Show(investigation, null);
                }
            }
            else
            {
                investigation = DayManager.Instance.AddGangInvestigation(member.InvestigationId);

                DispatchWindowSingletone<InvestigationDispatchWindow>.Instance.Show(investigation);
            }
        });
    }

    public void Arrest()
    {
        // Hack to prevent a player from arresting gang members if the question window is open
        // This can happen by accident in the tutorial
        if (GameManager.ShowingTutorial == true)
        {
            return;
        }

        BaseWindowSingleton<GangScreen>.Instance.OnMemberArrested(member);
    }

    public void EliminateGang()
    {
        // Hack to prevent a player from eliminating the gang if the question window is open
        // This can happen by accident in the tutorial
        if (GameManager.ShowingTutorial == true)
        {
            return;
        }

        // Uses the same gang screen handler as Arrest; the button for this is shown only for a
        // caught leader.
        BaseWindowSingleton<GangScreen>.Instance.OnMemberArrested(member);
    }

    private void RandomizeRotation()
    {
        // With int arguments, Random.Range excludes the upper bound, so the tilt is a whole number
        // of degrees from -10 to 9.
        float rotation = UnityEngine.Random.Range(-10, 10);
        transform.rotation = Quaternion.AngleAxis(rotation, new Vector3(0.0f, 0.0f, 1.0f));

        // Reset rotation in children
        MenuRoot.transform.rotation = Quaternion.identity;
        LeaderNameObject.transform.rotation = Quaternion.identity;
    }

    private void SetGrayScaleMaterial()
    {
        var images = Root.GetComponentsInChildren<Image>();

        foreach (var image in images)
        {
            image.material = GrayscaleMaterial;
        }
    }
}
