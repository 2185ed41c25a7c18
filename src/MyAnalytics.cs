using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Records game events for analytics. With no analytics service in this build each event goes to
/// the log, with its parameters.
/// </summary>
public static class MyAnalytics
{
    public static void CustomEvent(string customEventName, Dictionary<string, object> eventData = null)
    {
        var text = new StringBuilder("Analytics event: ");
        text.Append(customEventName);
        if (eventData != null)
        {
            foreach (var pair in eventData)
            {
                text.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
            }
        }
        Debug.Log(text.ToString());
    }
}
