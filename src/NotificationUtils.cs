using System;
using Notifications;

public static class NotificationUtils
{
    /// <summary>
    /// A notification sec seconds from now, repeated every day.
    /// </summary>
    public static void AddNotificationRepeatDayAfterSec(string title, string content, long sec)
    {
        NotificationCenter.Schedule(new ScheduledNotification
        {
            title = title,
            body = content,
            fireTime = DateTime.Now.AddSeconds(sec),
            repeat = TimeSpan.FromDays(1)
        });
    }
}
