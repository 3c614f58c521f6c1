using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's custom events to Unity Analytics.
/// </summary>
public class unity_analytics : Singleton<unity_analytics>
{
    public enum EventName
    {
        Lv1,
        Lv5,
        Lv10,
        Lv20,
        Lv28,
        Death
    }

    public void CustomEvent(EventName name)
    {
        Analytics.CustomEvent(name.ToString());
    }
}
