// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): records each custom event and
// prints it. No network.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        // the event names sent so far
        internal static readonly List<string> events = new List<string>();

        public static void CustomEvent(string customEventName)
        {
            events.Add(customEventName);
            Host.Print("analytics event: " + customEventName);
        }
    }
}
