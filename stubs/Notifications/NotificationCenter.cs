// Stand-in for the phone's notification centre: it records and prints what is scheduled.
using System;
using System.Collections.Generic;

namespace Notifications
{
    public class ScheduledNotification
    {
        public string title;
        public string body;
        public DateTime fireTime;
        public TimeSpan? repeat;
    }

    public static class NotificationCenter
    {
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        public static void Schedule(ScheduledNotification n)
        {
            Scheduled.Add(n);
            UnityEngine.Engine.Out.WriteLine("[notification] \"" + n.title + "\" at " + n.fireTime.ToString("yyyy-MM-dd HH:mm:ss")
                + (n.repeat.HasValue ? " every " + n.repeat.Value : ""));
        }
    }
}
