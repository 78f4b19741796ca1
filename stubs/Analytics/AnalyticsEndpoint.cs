// Stand-in for the analytics and attribution endpoints: each records the events sent to it with
// their fields.
using System.Collections.Generic;

namespace AnalyticsStandIn
{
    public class AnalyticsEndpoint
    {
        public class Event
        {
            public string Name;
            public Dictionary<string, object> Fields;
        }

        public static readonly AnalyticsEndpoint Analytics = new AnalyticsEndpoint();
        public static readonly AnalyticsEndpoint Attribution = new AnalyticsEndpoint();

        public readonly List<Event> Events = new List<Event>();

        public static void Reset()
        {
            Analytics.Events.Clear();
            Attribution.Events.Clear();
        }

        public void Send(string name, Dictionary<string, object> fields)
        {
            Events.Add(new Event { Name = name, Fields = fields });
        }
    }
}
