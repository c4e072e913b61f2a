// Stand-in for the Google Analytics plugin: the analytics service is not rebuilt; each hit is printed.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogScreen(string title) => print("[ga] screen " + title);
    public void StartSession() => print("[ga] session start");
    public void StopSession() => print("[ga] session stop");
    public void LogEvent(EventHitBuilder builder) => print("[ga] event " + builder.category + " / " + builder.action + " / " + builder.label);
}

public class EventHitBuilder
{
    internal string category, action, label;

    public EventHitBuilder SetEventCategory(string category) { this.category = category; return this; }
    public EventHitBuilder SetEventAction(string action) { this.action = action; return this; }
    public EventHitBuilder SetEventLabel(string label) { this.label = label; return this; }
}
