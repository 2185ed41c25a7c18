/*
 * Shows the after-action report for a crime, an investigation arrest, a trap or an investigation,
 * built from report lines, resource cards and up to four result images. Each Show overload stores
 * the assignment and its result in fields, opens the window and starts a matching sequence. The
 * sequences reveal results one step at a time with pauses of about one second through
 * WaitForSecondsOrSkip; the investigation case is instant. Close first fast-forwards a running
 * sequence, then shows any found loot through LootUI. ContinueClosing finally closes the window
 * and clears every stored field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CrimeReportWindow : BaseWindowSingleton<CrimeReportWindow>
{
    [SerializeField] TextMeshProUGUI Title;
    [SerializeField] TextMeshProUGUI SpecialReportText;
    [SerializeField] Image CrimeImage;
    [SerializeField] Image SnowOverlay;
    /// <summary>
    /// Result picture slots, filled in order from index 0. Each slot pairs with the animator bool
    /// at the same index in ImageVariableHashes, so at most four results can be shown. The crime
    /// sequence uses at most four: offender outcome, dead cops, dead civilian and loot.
    /// </summary>
    [SerializeField] Image[] Images;
    [SerializeField] Animator ImageListAnimator;

    [Space(20f)]
    [SerializeField] Sprite OffenderCaughtSprite;
    [SerializeField] Sprite OffenderEscapedDaySprite;
    [SerializeField] Sprite OffenderEscapedNightSprite;
    [SerializeField] Sprite CopDeadSprite;
    [SerializeField] Sprite CivilianDeadSprite;
    [SerializeField] Sprite FalseAlarmSprite;
    [SerializeField] Sprite WrongPlaceSprite;

    [Space(20f)]
    [SerializeField] Transform ReportListRoot;
    [SerializeField] CrimeReportItem ReportItemTemplate;

    [SerializeField] Transform ResourcesListRoot;
    [SerializeField] GameObject EmployeeCardTemplate;
    [SerializeField] GameObject SwatCardTemplate;
    [SerializeField] GameObject PaddyWagonCardTemplate;

    [SerializeField] AudioSource EscapeSound;
    [SerializeField] AudioSource DeathSound;
    [SerializeField] AudioSource ArrestSound;
    [SerializeField] AudioSource FalseAlarmSound;
    [SerializeField] AudioSource ProfessionalityUpSound;
    [SerializeField] AudioSource ProfessionalityDownSound;

    [SerializeField]
    private CrimeLootUI LootUI;
    [SerializeField]
    private TextMeshProUGUI CloseButtonText;

    [SerializeField]
    private GenericTutorialWindow TutorialWindow;

    /// <summary>
    /// reportItems and cards hold spawned objects that ClearAll destroys. reportCards holds only
    /// the card reports of cops whose professionalism changed.
    /// </summary>
    private List<CrimeReportItem> reportItems = new List<CrimeReportItem>();
    private List<GameObject> cards = new List<GameObject>();
    private List<EmployeeCardReport> reportCards = new List<EmployeeCardReport>();

    /// <summary>
    /// Animator parameter hashes are computed once; setting entry i to true reveals Images[i].
    /// </summary>
    private static int[] ImageVariableHashes = new int[] { Animator.StringToHash("Image1"), Animator.StringToHash("Image2"), Animator.StringToHash("Image3"), Animator.StringToHash("Image4") };
    /// <summary>
    /// Set when the loot UI is opened on closing.
    /// </summary>
    private static int FillImageHash = Animator.StringToHash("Fill");

    /// <summary>
    /// Shared by the sequences and Close. It stays null for investigations and traps, so the loot
    /// and special-report checks skip them.
    /// </summary>
    private CrimeResult result;

    [NonSerialized]
    private Assignment assignment;
    [NonSerialized]
    private Crime crime;
    [NonSerialized]
    private InvestigationArrest arrest;
    private CrimeTrap crimeTrap;
    private InvestigationTrap investigationTrap;

    /// <summary>
    /// False while a reveal sequence runs; until a sequence sets it true, Close only skips ahead.
    /// </summary>
    private bool allAnimationsDone;
    /// <summary>
    /// Once set, every pending WaitForSecondsOrSkip ends at once; each Show resets it to false.
    /// </summary>
    private bool shouldSkipAnimation;

    /// <summary>
    /// Never reset, so the tutorial appears at most once per window instance.
    /// </summary>
    private bool shownTutorial;
    private bool showingTutorial;

    /// <summary>
    /// Set by AddCopCard when any shown cop gained or lost professionalism; used to pick the sound.
    /// </summary>
    private bool changeUp, changeDown;

    /// <summary>
    /// Preview path: fills a fresh result with heroin loot, so closing goes through the loot UI,
    /// then runs the scripted InitializeTest.
    /// </summary>
    public void ShowTest()
    {
        Open();
        this.result = new CrimeResult();
        result.FoundLoot = new Loot("LOOT_HEROIN");
        this.shouldSkipAnimation = false;
        StartCoroutine(InitializeTest());
    }

    /// <summary>
    /// The crime is stored both as crime and as the generic assignment: SetBasicInfo and
    /// AddResourceCards read assignment, while InitializeCrime reads crime.
    /// </summary>
    public void Show(Crime crime)
    {
        this.crime = crime;
        this.assignment = crime;
        this.result = crime.Result;

        Open();
        this.shouldSkipAnimation = false;

        StartCoroutine(InitializeCrime());
    }

    /// <summary>
    /// An investigation carries no result, so the window shows one line without animation.
    /// </summary>
    public void Show(Investigation investigation)
    {
        this.assignment = investigation;

        Open();
        this.shouldSkipAnimation = false;

        InitializeInvestigation();
    }

    public void Show(InvestigationArrest arrest)
    {
        this.arrest = arrest;
        this.assignment = arrest;
        this.result = arrest.Result;

        Open();
        this.shouldSkipAnimation = false;

        StartCoroutine(InitializeArrest());
    }

    /// <summary>
    /// Both trap kinds share InitializeTrap; the stored trap field decides the picture in SetImage.
    /// </summary>
    public void Show(CrimeTrap crimeTrap)
    {
        this.assignment = crimeTrap;
        this.crimeTrap = crimeTrap;

        Open();
        this.shouldSkipAnimation = false;

        StartCoroutine(InitializeTrap());
    }

    public void Show(InvestigationTrap investigationTrap)
    {
        this.assignment = investigationTrap;
        this.investigationTrap = investigationTrap;

        Open();
        this.shouldSkipAnimation = false;

        StartCoroutine(InitializeTrap());
    }

    /// <summary>
    /// A press during a sequence only sets the skip flag. The remaining waits then end at once and
    /// the sequence finishes and sets allAnimationsDone, so the next press really closes. When loot
    /// was found, the image list fills and closing resumes from the loot UI's callback.
    /// </summary>
    public override void Close()
    {
        if (!allAnimationsDone)
        {
            shouldSkipAnimation = true;
            return;
        }
        if(result != null && result.FoundLoot != null)
        {
            ImageListAnimator.SetBool(FillImageHash, true);
            LootUI.Show(result.FoundLoot, () =>
            {
                ContinueClosing();
            });
        }
        else
        {
            ContinueClosing();
        }
    }

    /// <summary>
    /// After closing, an arrest that closed its case opens the case-closed window once, unless the
    /// arrest hit the wrong place. The arrest is copied to a local because the field is nulled
    /// below, while the callback runs later.
    /// </summary>
    private void ContinueClosing()
    {
        base.Close();
        if(arrest != null && arrest.Investigation.CaseIsClosed && !arrest.IsWrongPlace && !arrest.Investigation.ShownResult)
        {
            InvestigationArrest localArrest = arrest;
            CaseClosedWindow.Instance.Show(localArrest.Investigation, () =>
            {
                localArrest.Investigation.LeadDetective.IsWorkingOnACase = false;
                localArrest.Investigation.RemoveAllNonLeadDetectives();
            });
        }
        // Clearing these fields makes the null checks in a still-running sequence stop it.
        result = null;
        crime = null;
        assignment = null;
        arrest = null;
        crimeTrap = null;
        investigationTrap = null;
    }

    /// <summary>
    /// Trap report: resource cards, then after a pause a single dead-cop line and the dead-cop
    /// picture. The line is singular when exactly one resource was allocated.
    /// </summary>
    IEnumerator InitializeTrap()
    {
        allAnimationsDone = false;
        SetBasicInfo();
        AddResourceCards();

        yield return StartCoroutine(WaitForSecondsOrSkip(1f));

        // assignment is cleared when the window finishes closing; stop if that happened during the
        // wait.
        if(assignment == null)
        {
            yield break;
        }

        if(assignment.AllocatedResources.Count == 1)
        {
            AddReportItem(TextDatabase.GetLocalizedText("DeadCopReportText"), false);
        }
        else
        {
            AddReportItem(TextDatabase.GetLocalizedText("DeadCopsReportText"), false);
        }

        Images[0].sprite = CopDeadSprite;
        ImageListAnimator.SetBool(ImageVariableHashes[0], true);

        SetCloseButton();

        allAnimationsDone = true;
    }

    /// <summary>
    /// Crime report steps: offender outcome, cop casualties, civilian casualties, professionalism
    /// changes, then loot, with pauses between them. A false alarm shows no cards and stops after
    /// one line.
    /// </summary>
    IEnumerator InitializeCrime()
    {
        allAnimationsDone = false;
        SetBasicInfo();
        if(!crime.IsFalseAlarm)
        {
            AddResourceCards();
        }

        yield return StartCoroutine(WaitForSecondsOrSkip(1f));

        if(crime == null)
        {
            yield break;
        }

        // Blocks the sequence until the tutorial window's callback clears showingTutorial.
        ShowTutorial();
        while(showingTutorial)
        {
            yield return 0;
        }

        if(crime.IsFalseAlarm)
        {
            AddReportItem(TextDatabase.GetLocalizedText("CrimeFalseAlarmTitle"), true);
            FalseAlarmSound.Play();
            Images[0].sprite = FalseAlarmSprite;
            ImageListAnimator.SetBool(ImageVariableHashes[0], true);

            SetCloseButton();
            allAnimationsDone = true;
            yield break;
        }

        int imageIndex = 0;

        // Result is a flag set; the offender counts as caught only when the OffenderCaught bit is
        // present.
        if ((result.Result & CrimeResults.OffenderCaught) == (CrimeResults.OffenderCaught))
        {
            AddReportItem(TextDatabase.GetLocalizedText("OffenderCaughtReportText"), true);
            ArrestSound.Play();
            Images[imageIndex].sprite = OffenderCaughtSprite;
        }
        else
        {
            AddReportItem(TextDatabase.GetLocalizedText("OffenderEscapedReportText"), false);
            EscapeSound.Play();
            // The escape picture depends on whether it is currently day.
            if (GameManager.State.IsDay)
            {
                Images[imageIndex].sprite = OffenderEscapedDaySprite;
            }
            else
            {
                Images[imageIndex].sprite = OffenderEscapedNightSprite;
            }
        }
        ImageListAnimator.SetBool(ImageVariableHashes[imageIndex], true);

        // imageIndex advances only when an image was shown, so later images take the next free
        // slot. For example, a caught offender with no dead cops puts a civilian death in slot 1.
        imageIndex++;

        yield return StartCoroutine(WaitForSecondsOrSkip(1f));

        if(crime == null)
        {
            yield break;
        }

        // A crime without cops gets no cop line at all.
        if(crime.Cops.Count > 0)
        {
            if (result.DeadCops.Count > 0)
            {
                DeathSound.Play();
                if(result.DeadCops.Count == 1)
                {
                    AddReportItem(TextDatabase.GetLocalizedText("DeadCopReportText"), false);
                }
                else
                {
                    AddReportItem(TextDatabase.GetLocalizedText("DeadCopsReportText"), false);
                }

                Images[imageIndex].sprite = CopDeadSprite;
                ImageListAnimator.SetBool(ImageVariableHashes[imageIndex], true);
                imageIndex++;
            }
            else
            {
                if (crime.Cops.Count == 1)
                {
                    AddReportItem(TextDatabase.GetLocalizedText("UnharmedCopReport"), true);
                }
                else
                {
                    AddReportItem(TextDatabase.GetLocalizedText("UnharmedCopsReport"), true);
                }
            }
        }

        yield return StartCoroutine(WaitForSecondsOrSkip(1f));

        if (crime == null)
        {
            yield break;
        }

        // A missing CiviliansUnharmed bit means a civilian died. The unharmed line appears only
        // when a civilian could have died.
        if ((result.Result & CrimeResults.CiviliansUnharmed) != (CrimeResults.CiviliansUnharmed))
        {
            DeathSound.Play();
            AddReportItem(TextDatabase.GetLocalizedText("DeadCivilianReportText"), false);
            Images[imageIndex].sprite = CivilianDeadSprite;
            ImageListAnimator.SetBool(ImageVariableHashes[imageIndex], true);
            imageIndex++;
        }
        else if(crime != null && crime.CivilianCanDie)
        {
            AddReportItem(TextDatabase.GetLocalizedText("UnharmedCivilianReportText"), true);
        }

        // Pause only when the civilian step could have shown something.
        if (crime != null && crime.CivilianCanDie)
        {
            yield return StartCoroutine(WaitForSecondsOrSkip(1f));
        }

        if(crime == null)
        {
            yield break;
        }

        // Waits only when a professionalism change was animated.
        if (PlayProfessionalismAnimation())
        {
            yield return StartCoroutine(WaitForSecondsOrSkip(1f));
        }

        if (crime == null)
        {
            yield break;
        }

        Loot loot = crime.Result.FoundLoot;
        if (loot != null)
        {
            AddReportItem(TextDatabase.GetLocalizedText("LootFound") + " " + loot.Name, true);
            
            Images[imageIndex].sprite = loot.Image;
            ImageListAnimator.SetBool(ImageVariableHashes[imageIndex], true);
            imageIndex++; 
        }

        SetCloseButton();

        allAnimationsDone = true;
    }

    /// <summary>
    /// Scripted preview of every outcome, ignoring real crime state. It adds at most six
    /// current-shift cops (the loop breaks once index reaches 6), then a catch, dead cops, a dead
    /// civilian and test loot.
    /// </summary>
    IEnumerator InitializeTest()
    {
        ClearAll();
        allAnimationsDone = false;
        ResourcesListRoot.gameObject.SetActive(true);
        int index = 0;
        foreach (Employee resource in GameManager.State.Employees.CurrentShift)
        {
            AddCopCard(resource);
            index++;
            if (index > 5)
                break;
        }
        yield return StartCoroutine(WaitForSecondsOrSkip(1f));

        int imageIndex = 0;
        AddReportItem(TextDatabase.GetLocalizedText("OffenderCaughtReportText"), true);
        ArrestSound.Play();
        Images[imageIndex].sprite = OffenderCaughtSprite;
        ImageListAnimator.SetBool(ImageVariableHashes[imageIndex], true);
        imageIndex++;

        yield return StartCoroutine(WaitForSecondsOrSkip(1f));

        DeathSound.Play();
        if (result.DeadCops.Count == 1)
        {
            AddReportItem(TextDatabase.GetLocalizedText("DeadCopReportText"), false);
        }
        else
        {
            AddReportItem(TextDatabase.GetLocalizedText("DeadCopsReportText"), false);
        }

        Images[imageIndex].sprite = CopDeadSprite;
        ImageListAnimator.SetBool(ImageVariableHashes[imageIndex], true);
        imageIndex++;

        yield return StartCoroutine(WaitForSecondsOrSkip(1f));

        DeathSound.Play();
        AddReportItem(TextDatabase.GetLocalizedText("DeadCivilianReportText"), false);
        Images[imageIndex].sprite = CivilianDeadSprite;
        ImageListAnimator.SetBool(ImageVariableHashes[imageIndex], true);
        imageIndex++;

        yield return StartCoroutine(WaitForSecondsOrSkip(1f));

        AddReportItem(TextDatabase.GetLocalizedText("LootFound") + " test", true);
        Images[imageIndex].sprite = LootDatabase.GetImage("LOOT_HEROIN");
        ImageListAnimator.SetBool(ImageVariableHashes[imageIndex], true);
        imageIndex++;
        
        allAnimationsDone = true;
        SetCloseButton();
    }

    /// <summary>
    /// Proceed only when a crime has loot, since Close will then open the loot UI; otherwise the
    /// button reads Close.
    /// </summary>
    private void SetCloseButton()
    {
        if (crime != null && crime.Result.FoundLoot != null)
        {
            CloseButtonText.text = TextDatabase.GetLocalizedText("Proceed");
        }
        else
        {
            CloseButtonText.text = TextDatabase.GetLocalizedText("Close");
        }
    }

    /// <summary>
    /// Runs only with the tutorial enabled, on day 2, and only the first time.
    /// </summary>
    private void ShowTutorial()
    {
        if (!GameSettings.Current.Tutorial.IsEnabled || GameManager.State.Day != 2 || shownTutorial)
            return;

        shownTutorial = true;

        showingTutorial = true;
        TutorialWindow.Show(() =>
        {
            showingTutorial = false;
        });
    }

    /// <summary>
    /// Counts down by Time.deltaTime once per frame; at 60 fps a 1 second wait ends after about 60
    /// frames. It returns at once if the skip flag is set before or during the wait.
    /// </summary>
    IEnumerator WaitForSecondsOrSkip(float timeToWait)
    {
        while (!shouldSkipAnimation)
        {
            yield return 0;
            timeToWait -= Time.deltaTime;
            if (timeToWait <= 0f)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Like the crime sequence, but without sounds or cop and civilian steps. A wrong-place arrest
    /// shows one line and picture with no cards. Otherwise the offender outcome is shown, then
    /// professionalism changes, whose animation is not waited for.
    /// </summary>
    IEnumerator InitializeArrest()
    {
        allAnimationsDone = false;
        SetBasicInfo();
        if(!arrest.IsWrongPlace)
        {
            AddResourceCards();
        }

        yield return StartCoroutine(WaitForSecondsOrSkip(1f));

        if(arrest == null)
        {
            yield break;
        }

        if(arrest.IsWrongPlace)
        {
            AddReportItem(TextDatabase.GetLocalizedText("ArrestWrongPlaceTitle"), false);
            Images[0].sprite = WrongPlaceSprite;
            ImageListAnimator.SetBool(ImageVariableHashes[0], true);
            allAnimationsDone = true;

            SetCloseButton();
            yield break;
        }

        int imageIndex = 0;

        if ((result.Result & CrimeResults.OffenderCaught) == (CrimeResults.OffenderCaught))
        {
            AddReportItem(TextDatabase.GetLocalizedText("OffenderCaughtReportText"), true);
            Images[imageIndex].sprite = OffenderCaughtSprite;
        }
        else
        {
            AddReportItem(TextDatabase.GetLocalizedText("OffenderEscapedReportText"), false);
            if (GameManager.State.IsDay)
            {
                Images[imageIndex].sprite = OffenderEscapedDaySprite;
            }
            else
            {
                Images[imageIndex].sprite = OffenderEscapedNightSprite;
            }
        }
        ImageListAnimator.SetBool(ImageVariableHashes[imageIndex], true);

        imageIndex++;

        yield return StartCoroutine(WaitForSecondsOrSkip(1f));

        if(arrest == null)
        {
            yield break;
        }

        PlayProfessionalismAnimation();

        allAnimationsDone = true;

        SetCloseButton();
    }

    /// <summary>
    /// Sets allAnimationsDone first, so Close works immediately.
    /// </summary>
    private void InitializeInvestigation()
    {
        allAnimationsDone = true;
        SetBasicInfo();

        SetCloseButton();

        AddReportItem(TextDatabase.GetLocalizedText("InvestigationNoDetectives"), false);
    }

    /// <summary>
    /// Resets the window and sets the title, picture and optional special report. The button reads
    /// Skip until SetCloseButton runs at the end of a sequence.
    /// </summary>
    private void SetBasicInfo()
    {
        ClearAll();
        Title.text = assignment.Title + ": " + assignment.Location.Name;
        // Falls back to the bare title when the combined text exceeds 30 characters; for example,
        // a 22-character title and a 12-character location give 36 characters.
        if(Title.text.Length > 30)
        {
            Title.text = assignment.Title;
        }
        SetImage();
        if (result != null && !string.IsNullOrEmpty(result.SpecialReport))
        {
            SpecialReportText.gameObject.SetActive(true);
            SpecialReportText.text = result.SpecialReport;
        }

        CloseButtonText.text = TextDatabase.GetLocalizedText("Skip");
    }

    /// <summary>
    /// Picture priority: arrest, investigation, crime trap, investigation trap, then the location.
    /// Snow applies only to the last three, and the overlay is hidden first so it never lingers
    /// from an earlier report.
    /// </summary>
    private void SetImage()
    {
        if(SnowOverlay != null)
        {
            SnowOverlay.gameObject.SetActive(false);
        }
        if (arrest != null)
        {
            CrimeImage.sprite = arrest.Investigation.Image;
        }
        else if(assignment is Investigation)
        {
            CrimeImage.sprite = (assignment as Investigation).Image;
        }
        else if (crimeTrap != null)
        {
            CrimeImage.sprite = crimeTrap.Image;
            ShowSnow();
        }
        else if(investigationTrap != null)
        {
            CrimeImage.sprite = investigationTrap.Image;
            ShowSnow();
        }
        else
        {
            CrimeImage.sprite = assignment.Location.Image;
            ShowSnow();
        }
    }

    private void ShowSnow()
    {
        // SnowOverlay may be unassigned; a random overlay is picked each time it snows.
        if(SnowOverlay != null && GameManager.State.IsSnowing)
        {
            SnowOverlay.gameObject.SetActive(true);
            SnowOverlay.sprite = LocationDatabase.GetRandomSnowOverlay();
        }
    }

    /// <summary>
    /// reportCards is only cleared, because its components live on the card objects destroyed
    /// above. The change flags reset so the next report starts with none.
    /// </summary>
    private void ClearAll()
    {
        ReportListRoot.parent.gameObject.SetActive(false);
        foreach(CrimeReportItem item in reportItems)
        {
            Destroy(item.gameObject);
        }
        reportItems.Clear();

        foreach(GameObject go in cards)
        {
            Destroy(go);
        }
        cards.Clear();
        ResourcesListRoot.gameObject.SetActive(false);
        reportCards.Clear();

        SpecialReportText.gameObject.SetActive(false);

        changeUp = changeDown = false;
    }

    /// <summary>
    /// Reveals the list panel with its first line. SetParent keeps the world transform, so the
    /// local scale is reset to 1 afterwards.
    /// </summary>
    private void AddReportItem(string text, bool isGood)
    {
        ReportListRoot.parent.gameObject.SetActive(true);
        CrimeReportItem newReport = Instantiate(ReportItemTemplate.gameObject).GetComponent<CrimeReportItem>();
        newReport.transform.SetParent(ReportListRoot);
        newReport.transform.localScale = new Vector3(1f, 1f, 1f);

        newReport.Initialize(text, isGood);
        newReport.Show();

        reportItems.Add(newReport);
    }

    /// <summary>
    /// Cards appear only when the units arrived. Each Employee among the allocated resources gets a
    /// card, then the paddy wagon and SWAT cards are added.
    /// </summary>
    private void AddResourceCards()
    {
        ResourcesListRoot.gameObject.SetActive(assignment.SuccessfullyArrived);
        if(!assignment.SuccessfullyArrived)
        {
            return;
        }
        foreach(Resource resource in assignment.AllocatedResources)
        {
            if(resource is Employee)
            {
                AddCopCard(resource as Employee);
            }
        }
        if(assignment.HasPaddyWagon)
        {
            AddPaddyWagonCard();
        }
        if(assignment.HasSwat)
        {
            AddSwatCard();
        }
    }

    /// <summary>
    /// Looks up the cop's professionalism change by Id. Only cops with a change are queued for the
    /// animation and mark the up or down flag.
    /// </summary>
    private void AddCopCard(Employee cop)
    {
        EmployeeCard card = Instantiate(EmployeeCardTemplate).GetComponent<EmployeeCard>();
        card.transform.SetParent(ResourcesListRoot);
        card.transform.localScale = Vector3.one;
        card.Initialize(cop);
        cards.Add(card.gameObject);

        EmployeeCardReport report = card.GetComponent<EmployeeCardReport>();
        ProfessionalismChange change;
        if(result != null && result.ProfessionalismChanges.TryGetValue(cop.Id, out change))
        {
            report.InitializeProfessionalism(change.Original, change.Change);
            if (change.Change > 0)
                changeUp = true;

            if (change.Change < 0)
                changeDown = true;

            reportCards.Add(report);
        }
    }

    private void AddSwatCard()
    {
        GameObject card = Instantiate(SwatCardTemplate);
        card.transform.SetParent(ResourcesListRoot);
        card.transform.localScale = Vector3.one;
        cards.Add(card);
    }

    private void AddPaddyWagonCard()
    {
        GameObject card = Instantiate(PaddyWagonCardTemplate);
        card.transform.SetParent(ResourcesListRoot);
        card.transform.localScale = Vector3.one;
        cards.Add(card);
    }

    /// <summary>
    /// Starts every queued card animation. The up sound wins when changes go both ways. The return
    /// value tells callers whether to wait.
    /// </summary>
    private bool PlayProfessionalismAnimation()
    {
        foreach(EmployeeCardReport report in reportCards)
        {
            report.PlayProfessionalismAnimation();
        }
        if (changeUp)
            ProfessionalityUpSound.Play();
        else if (changeDown)
            ProfessionalityDownSound.Play();

        return changeUp || changeDown;
    }
}
