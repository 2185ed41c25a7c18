/*
 * A timed crime call built from CrimeData. On arrival it either settles a false alarm at once,
 * fails when no cops are left, offers reinforcements through a dispatch window, or goes straight
 * to the arrival flow. That flow runs any text quests one after another, then scores the call as
 * job points times a random SRM percentage and maps the score onto an ordered list of possible
 * outcomes. ExecuteResult then applies the outcome: deaths, professionalism changes, counters,
 * loot and the report.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Crime : TimedAssignment
{
    public string CrimeType { get { return data.CrimeType; } }
    public override string Title { get { return TextDatabase.GetLocalizedText(data.CrimeType); } }
    public int MaxCops { get { return data.MaxCops; } }
    public bool CanSendSwat { get { return data.Swat; } }
    public bool CanSendPaddyWagon { get { return data.PaddyWagon; } }
    public CrimeResult Result { get; private set; }
    public bool IsFalseAlarm { get { return data.IsFalseAlarm; } }
    public List<Employee> Cops { get; private set; }
    public bool CivilianCanDie { get { return data.CiviliansCanDie; } }
    public int NumReinforcements { get { return data.Reinforcements; } }
    public Reinforcement Reinforcement { get; private set; }

    /// <summary>
    /// Holds the same object that base Initialize stores as CallData, kept here with its CrimeData
    /// type.
    /// </summary>
    CrimeData data;
    List<TextQuest> textQuests = new List<TextQuest>();
    /// <summary>
    /// Ordered best first. GeneratePossibleResults rebuilds it before each use, and ExecuteResult
    /// compares the result with its first entry.
    /// </summary>
    List<CrimeResults> possibleResults = new List<CrimeResults>();

    public void Initialize(CrimeData data)
    {
        base.Initialize(data);

        this.data = data;

        RemainingTime = data.Duration;

        Cops = new List<Employee>();

        Result = new CrimeResult();

        // A Reinforcement exists only when the data allows reinforcements; OnUpdate and the
        // dispatch window depend on that.
        if (NumReinforcements > 0)
            Reinforcement = new Reinforcement(this);
    }

    internal CrimeData GetData()
    {
        return data;
    }

    protected override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);

        if (Reinforcement != null)
            Reinforcement.Update(deltaTime);
    }

    protected override void OnOfficersArrived()
    {
        // GetCops drops dead employees first, so the branches below see only living cops.
        GetCops();

        if (IsFalseAlarm)
        {
            ExecuteResult(CrimeResults.BestResult);
            FinishCall(true, false);
        }
        else if (Cops.Count == 0)
        {
            FailBecauseNoCopsArrived();
        }
        else if (NumReinforcements > 0)
        {
            // The window takes three actions. The first waits for the reinforcement, then re-reads
            // the cops and goes on. The second goes on with the cops already there. The third
            // sends every resource back, clears them, and fails the call.
            DispatchWindowSingletone<ReinforcementsDispatchWindow>.Instance.Show(this, delegate
            {
                Reinforcement.WaitFor(delegate
                {
                    GetCops();
                    DoOfficersArrived();
                });
            }, () =>
            {
                DoOfficersArrived();
            }, () =>
            {
                // Clearing before failing means the FinishCall inside FailBecauseNoCopsArrived has
                // nobody left to send back.
                Cops.Clear();
                foreach (var r in AllocatedResources)
                {
                    r.GoBack();
                }
                AllocatedResources.Clear();

                FailBecauseNoCopsArrived();
            });
        }
        else
        {
            DoOfficersArrived();
        }
    }

    private void DoOfficersArrived()
    {
        GameManager.State.Mafia.OnOfficersArrived(this);

        // Quests are rebuilt on each arrival from the database entries for this call's Id.
        textQuests.Clear();

        var datas = TextQuestDatabase.Instance.GetTextQuestsForCall(Id);
        foreach (var d in datas)
        {
            textQuests.Add(new TextQuest(this, d));
        }

        if (textQuests.Count > 0)
        {
            MapSoundManager.OnTextQuest();
            RunTextQuests(Simulate, 0);
        }
        else
        {
            Simulate();
        }
    }

    private void GetCops()
    {
        // Dead employees are removed from AllocatedResources itself, not only from Cops. The
        // remaining Employees are then listed in their original order.
        AllocatedResources.RemoveAll(e => e is Employee && (e as Employee).IsDead);
        Cops.Clear();

        for (int i = 0; i < AllocatedResources.Count; i++)
        {
            var e = AllocatedResources[i] as Employee;
            if (e != null)
                Cops.Add(e);
        }
    }

    /// <summary>
    /// Runs quests one at a time. Each Run gets a callback that starts the next index, and once the
    /// index passes the end the final callback runs. With no quests, the callback runs at once.
    /// </summary>
    private void RunTextQuests(Action callback, int index = 0)
    {
        if (index >= textQuests.Count)
        {
            callback();
            return;
        }


        textQuests[index].Run(delegate
        {
            RunTextQuests(callback, ++index);
        });
    }

    /// <summary>
    /// A false alarm ends as offender caught with civilians unharmed; otherwise the outcome is the
    /// last and worst generated result. FinishCall with false clears the resources before the Mafia
    /// is told.
    /// </summary>
    protected override void FailBecauseNoCopsArrived()
    {
        if (IsFalseAlarm)
        {
            ExecuteResult(CrimeResults.OffenderCaught | CrimeResults.CiviliansUnharmed);
        }
        else
        {
            GeneratePossibleResults();
            ExecuteResult(possibleResults[possibleResults.Count - 1]);
        }

        FinishCall(false, false);

        GameManager.State.Mafia.OnCrimeFailedBecauseNoCopsArrived(this);
    }

    /// <summary>
    /// score = job points × SRM / 100. Example: 40 points and an SRM of 75 give 30, which is
    /// checked against data.Scores in the order of possibleResults. FinishCall(true) keeps
    /// AllocatedResources, which KillAFewCops still reads inside ExecuteResult.
    /// </summary>
    private void Simulate()
    {
        float jp = CalculateJobPoints();
        float srm = CalculateSRM();
        float score = jp * (srm / 100f);

        GeneratePossibleResults();
        var result = GetResultByScore(possibleResults, data.Scores, score);

        FinishCall(true, false);

        ExecuteResult(result);
    }

    private void ExecuteResult(CrimeResults result)
    {
        Debug.Log("Crime results: " + result);

        Result.Result = result;
        Result.SpecialReport = TextDatabase.GetLocalizedText(Id + "_REPORT");

        // Without CopsUnharmed some cops die, and one is spared when the offender was caught. If
        // nobody actually died, CopsUnharmed is added so the report and the later checks agree.
        if ((result & CrimeResults.CopsUnharmed) != CrimeResults.CopsUnharmed)
        {
            int exception = ((result & CrimeResults.OffenderCaught) == CrimeResults.OffenderCaught ? 1 : 0);
            Result.DeadCops = KillAFewCops(exception);
            Debug.Log(Result.DeadCops.Count + " cop(s) died");

            if (Result.DeadCops.Count == 0)
            {
                Result.Result = result | (CrimeResults.CopsUnharmed);
                result = result | (CrimeResults.CopsUnharmed);
                Debug.Log("Changed results to : " + result);
            }
        }

        int alive = 0;
        if (!IsFalseAlarm)
        {
            foreach (Employee cop in Cops)
            {
                if (cop.IsDead)
                    continue;

                alive++;

                // Only a result equal to the first generated entry earns the award; any other
                // result gives the penalty. Backup cops use their own amounts, and each
                // ProfessionalismChange applies itself to the cop as it is built.
                if (result == possibleResults[0])
                {
                    int amount = (cop.IsBackup ? GameParametersDatabase.Instance.CrimeProfessionalismBackupAward : GameParametersDatabase.Instance.CrimeProfessionalismAward);
                    Result.ProfessionalismChanges[cop.Id] = new ProfessionalismChange(cop, amount, Result.DeadCops.Count > 0);
                }
                else
                {
                    int amount = (cop.IsBackup ? GameParametersDatabase.Instance.CrimeProfessionalismBackupPenalty : GameParametersDatabase.Instance.CrimeProfessionalismPenalty);
                    Result.ProfessionalismChanges[cop.Id] = new ProfessionalismChange(cop, amount, Result.DeadCops.Count > 0);
                }
            }

            if (result == CrimeResults.BestResult)
                GameManager.State.CrimesSolved++;
            else
                GameManager.State.CrimesFailed++;
        }

        // alive stays 0 for false alarms, so loot is found only on real crimes with at least one
        // surviving cop.
        if (!String.IsNullOrEmpty(data.Loot) && alive > 0)
        {
            Result.FoundLoot = new Loot(data.Loot);
        }

        // With text quests the report opens at once; otherwise a message is queued whose action
        // opens it.
        if (textQuests.Count > 0)
            BaseWindowSingleton<CrimeReportWindow>.Instance.Show(this);
        else
            MessageList.Instance.AddNewMessage(Title, TextDatabase.GetLocalizedText("CrimeReportMessage"), () => { BaseWindowSingleton<CrimeReportWindow>.Instance.Show(this); });

        GameManager.State.CityHall.OnCrimeResults(result);
        MapSoundManager.OnCrimeFinished(this);
    }

    /// <summary>
    /// Draws a random percentage between bounds from the game parameters. Swat raises the upper
    /// bound, and each text quest may move both bounds through ref. Example: bounds 50 and 100 with
    /// a Swat bonus of 20 draw from 50 to 120.
    /// </summary>
    private float CalculateSRM()
    {
        float min = GameParametersDatabase.Instance.MinCrimeSRMPercent;
        float max = GameParametersDatabase.Instance.MaxCrimeSRMPercent;

        if (HasSwat)
        {
            max += GameParametersDatabase.Instance.SwatSRMChangePercent;
        }

        foreach (var d in textQuests)
        {
            d.ModifySRM(ref min, ref max);
        }

        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// Lists outcomes best first. Entries with cop deaths are added only if cops can die, and
    /// entries with harmed civilians only if civilians can die. The order must line up with
    /// data.Scores by index. Example: neither flag gives two entries, either one alone gives four,
    /// and both give eight.
    /// </summary>
    private void GeneratePossibleResults()
    {
        possibleResults.Clear();

        possibleResults.Add(CrimeResults.BestResult);

        if (data.CopsCanDie)
            possibleResults.Add(CrimeResults.OffenderCaught | CrimeResults.CiviliansUnharmed);
        possibleResults.Add(CrimeResults.CopsUnharmed | CrimeResults.CiviliansUnharmed);

        if (data.CopsCanDie)
            possibleResults.Add(CrimeResults.CiviliansUnharmed);

        if (data.CiviliansCanDie)
            possibleResults.Add(CrimeResults.OffenderCaught | CrimeResults.CopsUnharmed);

        if (data.CopsCanDie && data.CiviliansCanDie)
            possibleResults.Add(CrimeResults.OffenderCaught);

        if (data.CiviliansCanDie)
            possibleResults.Add(CrimeResults.CopsUnharmed);

        if (data.CopsCanDie && data.CiviliansCanDie)
            possibleResults.Add(CrimeResults.None);

    }
}
