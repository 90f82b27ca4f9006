// Stand-in for the Facebook SDK's app events (Facebook.Unity.FB.LogAppEvent): writes each event to
// the console instead of sending it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string values = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log(string.Format("FB app event {0}{1}: {2}", logEvent, valueToSum.HasValue ? " " + valueToSum.Value : string.Empty, values));
        }
    }
}
