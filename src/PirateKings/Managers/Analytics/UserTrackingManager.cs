using System.Collections.Generic;
using AnalyticsStandIn;

namespace PirateKings.Managers.Analytics
{
    // Reports user milestones to the attribution endpoint.
    public class UserTrackingManager
    {
        public void ReportFBConnect()
        {
            AnalyticsEndpoint.Attribution.Send("fb_connect", new Dictionary<string, object>());
        }
    }
}
