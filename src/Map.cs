/*
 * Turns assignments into map pins and opens the dispatch window that matches each one. The static
 * entry points forward to the instance set in Awake, so a Map must have awoken in the scene before
 * they are called. Pin creation picks a template by the assignment's runtime type, parents it
 * under PinsRoot at unit scale and initializes it, and riots use their own pin type. Start
 * restores a pin for a riot still waiting in the saved state.
 */
using System;
using UnityEngine;

public class Map : MonoBehaviour
{
    [SerializeField] Transform PinsRoot;

    [Space(20)]
    [SerializeField] MapPin CrimePinTemplate;
    [SerializeField] MapPin InvestigationPinTemplate;
    [SerializeField] MapPin ArrestPinTemplate;
    [SerializeField] MapPin SideQuestPinTemplate;

    [SerializeField] RiotPin RiotPinTemplate;

    [SerializeField] MapPin OldMafiaPin;
    [SerializeField] MapPin NewMafiaPin;

    [SerializeField] MapPin SerialKillerInvestigationPin;
    [SerializeField] MapPin SerialKillerEvidencePin;

    [SerializeField] MapPin ChurchPin;
    [SerializeField] MapPin AtticusPin;
    [SerializeField] MapPin LabourUnionPin;
    [SerializeField] MapPin ClimaxPin;

    /// <summary>
    /// Set by Awake; the last Map to awake wins, and the field is null before any has.
    /// </summary>
    static Map instance;

    bool wasPaused;
    float previousTimeScale;

    public static MapPin AddNewCallPin(Assignment call)
    {
        return instance.AddNewPin(call);
    }

    public static RiotPin AddNewRiotPin(Riot call)
    {
        return instance.AddNewRiotPinInternal(call);
    }

    public static void ShowDispatchWindow(Assignment call)
    {
        // Calls that already have officers or have timed out open no window.
        if (call.OfficersSent || call.TimedOut)
        {
            return;
        }
        
        // The branches are tested in order and the first match wins, because `is` also matches
        // subclasses. A type that matches nothing opens no window, unlike AddNewPin, which throws.
        if (call is Crime)
        {
            DispatchWindowSingletone<CrimeDispatchWindow>.Instance.Show(call as Crime);
        }
        else if (call is Investigation)
        {
            DispatchWindowSingletone<InvestigationDispatchWindow>.Instance.Show(call as Investigation);
        }
        else if (call is InvestigationArrest)
        {
            DispatchWindowSingletone<ArrestDispatchWindow>.Instance.Show(call as InvestigationArrest);
        }
        else if (call is CrimeTrap)
        {
            DispatchWindowSingletone<CrimeTrapDispatchWindow>.Instance.Show(call as CrimeTrap);
        }
        else if (call is InvestigationTrap)
        {
            DispatchWindowSingletone<InvestigationTrapDispatchWindow>.Instance.Show(call as InvestigationTrap);
        }
        else if (call is SideQuest)
        {
            DispatchWindowSingletone<SideQuestDispatchWindow>.Instance.Show(call as SideQuest);
        }
        else if (call is MafiaWarsAssignment)
        {
            DispatchWindowSingletone<MafiaWarsDispatchWindow>.Instance.Show(call as MafiaWarsAssignment);
        }
        else if (call is SerialKillerMurderAssignment)
        {
            // Murder and evidence assignments share one dispatch window.
            DispatchWindowSingletone<SerialKillerDispatchWindow>.Instance.Show(call as SerialKillerMurderAssignment);
        }
        else if (call is SerialKillerEvidenceAssignment)
        {
            DispatchWindowSingletone<SerialKillerDispatchWindow>.Instance.Show(call as SerialKillerEvidenceAssignment);
        }
        else if (call is AtticusMission)
        {
            // These four windows take the call as a plain Assignment, without a cast.
            DispatchWindowSingletone<AtticusMissionDispatchWindow>.Instance.Show(call);
        }
        else if (call is ChurchMission)
        {
            DispatchWindowSingletone<ChurchMissionDispatchWindow>.Instance.Show(call);
        }
        else if (call is LabourUnionMission)
        {
            DispatchWindowSingletone<LabourUnionMissionDispatchWindow>.Instance.Show(call);
        }
        else if (call is ClimaxAssignment)
        {
            DispatchWindowSingletone<ClimaxDispatchWindow>.Instance.Show(call);
        }
    }

    MapPin AddNewPin(Assignment call)
    {
        MapPin newPin = null;
        // Trap variants share a pin template with their non-trap counterpart.
        if (call is Crime || call is CrimeTrap)
        {
            newPin = Instantiate(CrimePinTemplate.gameObject).GetComponent<MapPin>();
        }
        else if (call is Investigation || call is InvestigationTrap)
        {
            newPin = Instantiate(InvestigationPinTemplate.gameObject).GetComponent<MapPin>();
        }
        else if (call is InvestigationArrest)
        {
            newPin = Instantiate(ArrestPinTemplate.gameObject).GetComponent<MapPin>();
        }
        else if (call is SideQuest)
        {
            newPin = Instantiate(SideQuestPinTemplate.gameObject).GetComponent<MapPin>();
        }
        else if (call is MafiaWarsAssignment)
        {
            var mafiaCall = call as MafiaWarsAssignment;
            // The new and old mafia each have their own pin template.
            if (mafiaCall.IsNewMafia)
            {
                newPin = Instantiate(NewMafiaPin.gameObject).GetComponent<MapPin>();
            }
            else
            {
                newPin = Instantiate(OldMafiaPin.gameObject).GetComponent<MapPin>();
            }
        }
        else if (call is SerialKillerMurderAssignment)
        {
            newPin = Instantiate(SerialKillerInvestigationPin.gameObject).GetComponent<MapPin>();
        }
        else if (call is SerialKillerEvidenceAssignment)
        {
            newPin = Instantiate(SerialKillerEvidencePin.gameObject).GetComponent<MapPin>();
        }
        else if (call is AtticusMission)
        {
            newPin = Instantiate(AtticusPin.gameObject).GetComponent<MapPin>();
        }
        else if (call is ChurchMission)
        {
            newPin = Instantiate(ChurchPin.gameObject).GetComponent<MapPin>();
        }
        else if (call is LabourUnionMission)
        {
            newPin = Instantiate(LabourUnionPin.gameObject).GetComponent<MapPin>();
        }
        else if (call is ClimaxAssignment)
        {
            newPin = Instantiate(ClimaxPin.gameObject).GetComponent<MapPin>();
        }
        else
        {
            // An assignment type with no template throws rather than returning null.
            throw new ApplicationException("Invalid assignment type to create a pin for: " + call);
        }

        newPin.transform.SetParent(PinsRoot);
        // Scale is reset to 1 after parenting, because SetParent(parent) keeps the world transform
        // and can change the local scale.
        newPin.transform.localScale = new Vector3(1f, 1f, 1f);
        newPin.Initialize(call);

        return newPin;
    }

    RiotPin AddNewRiotPinInternal(Riot riot)
    {
        var pin = Instantiate(RiotPinTemplate.gameObject).GetComponent<RiotPin>();
        pin.transform.SetParent(PinsRoot);
        pin.transform.localScale = new Vector3(1f, 1f, 1f);
        pin.Initialize(riot);

        return pin;
    }

    void AddRiotPinInternal(Riot call)
    {
        // Same as AddNewRiotPinInternal, except the pin is not returned.
        var pin = Instantiate(RiotPinTemplate.gameObject).GetComponent<RiotPin>();
        pin.transform.SetParent(PinsRoot);
        pin.transform.localScale = new Vector3(1f, 1f, 1f);
        pin.Initialize(call);        
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // A map loaded again mid-shift pins the riot still waiting for its officers.
        Riot riot = GameManager.State.SpecialEvents.Riot;
        // Only a riot with no officers sent and no time-out gets a pin.
        if (riot != null && !riot.OfficersSent && !riot.TimedOut)
        {
            AddRiotPinInternal(riot);
        }
    }

    void Update()
    {
        // The pause state and time scale are recorded only when either changes or the game state
        // asks time to stop.
        if ((wasPaused == GameManager.IsPaused) && (previousTimeScale == GameManager.TimeScale) && !GameManager.State.ShouldStopTime)
        {
            return;
        }
        wasPaused = GameManager.IsPaused;
        previousTimeScale = GameManager.TimeScale;
    }
}
