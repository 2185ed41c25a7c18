using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
    /// <summary>
    /// Runs action after delay seconds of scaled time, in a coroutine of behaviour, so it is
    /// dropped if the behaviour's object is disabled or destroyed first.
    /// </summary>
    public static void InvokeAction(this MonoBehaviour behaviour, Action action, float delay)
    {
        behaviour.StartCoroutine(InvokeActionCoroutine(action, delay));
    }

    private static IEnumerator InvokeActionCoroutine(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
