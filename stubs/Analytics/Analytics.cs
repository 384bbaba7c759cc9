// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are kept in a list that
// tests can read, and printed; nothing is sent anywhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public class SentEvent
        {
            public string name;
            public IDictionary<string, object> data;
        }

        /// <summary>For tests: every event sent, oldest first.</summary>
        public static readonly List<SentEvent> SentEvents = new List<SentEvent>();

        public static void CustomEvent(string customEventName)
        {
            CustomEvent(customEventName, null);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var sent = new SentEvent();
            sent.name = customEventName;
            sent.data = eventData;
            SentEvents.Add(sent);

            var fields = new List<string>();
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    fields.Add(pair.Key + "=" + pair.Value);
                }
            }
            Debug.Log("[Unity Analytics] " + customEventName + (fields.Count > 0 ? " {" + string.Join(", ", fields) + "}" : ""));
        }
    }
}
