/*
 * Reports analytics events by writing them to the Unity log; the key-value overload wraps its
 * single pair in a dictionary and reuses Send.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvatec.Managers
{
    public static class AnalyticsManager
    {
        public static void Send(string eventId, Dictionary<string, object> eventData)
        {
            Debug.Log("Analytics " + eventId + ": " + string.Join(", ", eventData));
        }

        public static void Send(string eventId, string key, string value)
        {
            Send(eventId, new Dictionary<string, object> { { key, value } });
        }
    }
}
