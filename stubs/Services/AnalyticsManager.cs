// Stand-in for the analytics services, compiled into the game: each event is printed and kept in
// a list, and nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager
{
    public static AnalyticsManager instance = new AnalyticsManager();
    public readonly List<string> events = new List<string>();

    public void sendAdjustEvent(string token)
    {
        Record(token);
    }

    public void SendEvent(string name, string value)
    {
        Record(name + " " + value);
    }

    void Record(string evt)
    {
        events.Add(evt);
        Debug.Log("analytics event: " + evt);
    }
}
