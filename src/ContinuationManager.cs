/*
 * Runs deferred callbacks once a polled condition becomes true or a per-job timeout in seconds
 * runs out, driven by the Update of one persistent hidden GameObject. The static job list is the
 * shared state: the helper component is created when the first job arrives and removed after a
 * frame that leaves the list empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

internal class ContinuationManager : MonoBehaviour
{
    private class Job
    {
        public Job(Func<bool> completed, Action continueWith, float timeout)
        {
            Completed = completed;
            ContinueWith = continueWith;
            TimeOut = timeout;
        }

        public Func<bool> Completed { get; private set; }
        public Action ContinueWith { get; private set; }
        public float TimeOut { get; private set; }

        public float Time { get; set; }
    }

    private static ContinuationManager instance;
    private static readonly List<Job> jobs = new List<Job>();

    public static void Add(Func<bool> completed, Action continueWith, float timeOut = float.MaxValue)
    {
        // Must run before the job is added, because registration only happens while the list is
        // still empty.
        RegisterUpdate();

        jobs.Add(new Job(completed, continueWith, timeOut));
    }

    public static void CancelAllJobs()
    {
        // Cancelling still runs every continuation, so a callback cannot tell cancellation from
        // completion.
        foreach (Job job in jobs)
            job.ContinueWith();

        jobs.Clear();

        UnregisterUpdate();
    }

    private static void UpdateJobs()
    {
        // Walking backwards keeps indices valid after RemoveAt, and jobs added by a continuation
        // land past the start, so they wait until the next frame.
        for (int i = jobs.Count - 1; i >= 0; i--)
        {
            Job job = jobs[i];
            job.Time += Time.deltaTime;

            // With the default float.MaxValue timeout, only Completed can end the job.
            if (job.Completed() || job.Time >= job.TimeOut)
            {
                job.ContinueWith();
                jobs.RemoveAt(i);
            }
        }

        UnregisterUpdate();
    }

    private static void RegisterUpdate()
    {
        if (jobs.Any()) return;

        RegisterGameObjectForUpdate();
    }

    private static void UnregisterUpdate()
    {
        if (jobs.Any()) return;

        UnregisterGameObjectForUpdate();
    }

    private static void RegisterGameObjectForUpdate()
    {
        if (instance != null) return;

        instance = new GameObject("ContinuationManager").AddComponent<ContinuationManager>();
        DontDestroyOnLoad(instance.gameObject);
    }

    private static void UnregisterGameObjectForUpdate()
    {
        if (instance == null) return;

        Destroy(instance);
        instance = null;
    }

    private void Update()
    {
        UpdateJobs();
    }
}
