/*
 * Runs queued jobs through a persistent GameObject whose Update calls UpdateJobs each frame. A job
 * starts its action, then its condition is polled until true, then its process action runs and it
 * leaves the list. Only the head of the list can be finished, and each pass stops after two
 * started jobs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JobScheduler : MonoBehaviour
{
  private const int maxRunningJobs = 2;
  private static JobScheduler instance;
  private static List<JobData> jobs = new List<JobData>();

  public static void Add (Action job, Func<bool> condition, Action process)
  {
    // The job list is static, so it survives the scheduler object being destroyed and recreated by
    // these two calls.
    jobs.Add(new JobData(job, condition, process));
    UnregisterUpdate();
    RegisterUpdate();
  }

  public static void UpdateJobs ()
  {
    int jobsRunning = 0;
    for (int i = 0; i < jobs.Count; i++)
    {
      JobData job = jobs[i];
      if (job.IsStarted)
      {
        jobsRunning++;
        job.CheckFroCompletion();
        // Only index 0 is finalized, so results are processed in queue order: if job 1 finishes
        // first it waits for job 0. The pass ends after a removal, so at most one job is processed
        // per frame.
        if (job.IsCompleted && i == 0)
        {
          job.Process();
          jobs.RemoveAt(i);
          break;
        }
      }
      else
      {
        // Starting counts toward the limit too: with unstarted jobs A, B and C, one pass starts A
        // and B and leaves C waiting.
        job.Run();
        jobsRunning++;
      }
      // We don't want too much stuff to run at the same time
      if (jobsRunning >= maxRunningJobs)
      {
        break;
      }
    }
  }

  public static void CancelAll ()
  {
    // Removed jobs never have their process action run.
    jobs.Clear();
  }

  private static void RegisterUpdate ()
  {
    RegisterGameObjectForUpdate();
  }

  private static void UnregisterUpdate ()
  {
    UnregisterGameObjectForUpdate();
  }

  private static void RegisterGameObjectForUpdate ()
  {
    if (instance != null)
    { 
      return;
    }
    instance = new GameObject("JobScheduler").AddComponent<JobScheduler>();
    DontDestroyOnLoad(instance.gameObject);
  }

  private static void UnregisterGameObjectForUpdate ()
  {
    if (instance == null)
    {
      return;
    }
    // Destroy takes effect at the end of the frame, while instance is cleared at once so a new
    // object can be created right away.
    Destroy(instance.gameObject);
    instance = null;
  }

  private void Update ()
  {
    UpdateJobs();
  }
}

/// <summary>
/// Tracks one job; Run starts the action once, and the condition stops being polled once it returns
/// true.
/// </summary>
public class JobData
{
  public JobData (Action job, Func<bool> condition, Action process)
  {
    this.job = job;
    this.condition = condition;
    this.process = process;
  }

  // System
  private Action job;
  private Func<bool> condition;
  private Action process;
  private float timestamp;

  public bool IsStarted { get; private set; }
  /// <summary>
  /// Real seconds since Run, unaffected by time scale; 0 before the job starts.
  /// </summary>
  public float ElapsedTime { get { return IsStarted ? Time.realtimeSinceStartup - timestamp : 0f; } }
  public bool IsCompleted { get; private set; }

  public void Run ()
  {
    if (IsStarted)
    {
      return;
    }
    timestamp = Time.realtimeSinceStartup;
    IsStarted = true;
    job.Invoke();
  }

  public void CheckFroCompletion ()
  {
    if (!IsStarted || IsCompleted)
    {
      return;
    }
    IsCompleted = condition.Invoke();
  }

  public void Process ()
  {
    if (!IsCompleted)
    {
      return;
    }
    process.Invoke();
  }
}
