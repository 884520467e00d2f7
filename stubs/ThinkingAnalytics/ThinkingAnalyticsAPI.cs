// Stand-in for the ThinkingData analytics SDK (ThinkingAnalytics): Track writes the event and its
// properties on one log line; nothing is sent anywhere.
using System.Collections.Generic;
using System.Text;

namespace ThinkingAnalytics
{
    public class ThinkingAnalyticsAPI
    {
        public static void Track(string eventName, Dictionary<string, object> properties, string appId = "")
        {
            var sb = new StringBuilder("[ThinkingAnalytics] Track ").Append(eventName).Append(" {");
            if (properties != null)
            {
                bool first = true;
                foreach (var kv in properties)
                {
                    if (!first) sb.Append(", ");
                    first = false;
                    sb.Append(kv.Key).Append('=').Append(kv.Value == null ? "null" : kv.Value.ToString());
                }
            }
            sb.Append('}');
            if (!string.IsNullOrEmpty(appId)) sb.Append(" appId=").Append(appId);
            UnityEngine.Debug.Log(sb.ToString());
        }
    }
}
