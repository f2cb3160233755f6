// Stand-in for the Flurry analytics service, written from the game's calls: a session flag, and
// events written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAnalytics : ISSingleton<FlurryAnalytics>
{
    bool sessionActive;

    public void Init()
    {
        sessionActive = true;
    }

    public bool IsSessionActive()
    {
        return sessionActive;
    }

    public void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        Debug.Log("Flurry: " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}
