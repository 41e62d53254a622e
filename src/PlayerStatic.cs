/*
 * Static helpers over the saved PlayerRecordInfo. Each call loads the record through Mgr.saveMgr,
 * reads one field or changes some, and saves the whole record back; no record is kept between
 * calls. Load throws when the file is missing, so these helpers need the file that
 * SaveManager.Init creates during Mgr's start-up walk.
 */
using System;

public class PlayerStatic
{
    /// <summary>
    /// rewardVideoWatchedNum counts every rewarded ad; watchVideoNumToday restarts at 1 only when
    /// the span's Days is above 1, so if the span is 30 hours, Days is 1 and the daily count keeps
    /// rising.
    /// </summary>
    public static void RecordWatchRewardAD()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        playerRecord.rewardVideoWatchedNum++;
        var lastDate = TimeUtils.GetDateTime(playerRecord.lastWatchADTime);
        var time = TimeUtils.GetTimeSub(DateTime.Now, lastDate);
        if (time.Days > 1)
        {
            playerRecord.watchVideoNumToday = 1;
        }
        else
        {
            playerRecord.watchVideoNumToday++;
        }
        // Stamped after the span check so the comparison used the previous watch time.
        playerRecord.lastWatchADTime = TimeUtils.GetDateTimeStr();
        Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
    }

    public static DateTime GetLastWatchADTime()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return TimeUtils.GetDateTime(playerRecord.lastWatchADTime);
    }

    public static int GetTodayWatchRewardADTime()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return playerRecord.watchVideoNumToday;
    }

    /// <summary>
    /// Whole days only, since TimeSpan.Days truncates: 47 hours gives 1.
    /// </summary>
    public static int GetInstallDays()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        var installTime = TimeUtils.GetDateTime(playerRecord.installGameDate);
        var sub = TimeUtils.GetTimeSub(DateTime.Now, installTime);
        return sub.Days;
    }

    public static void RecordLastLeaveGame()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        playerRecord.lastLeaveGameDate = TimeUtils.GetDateTimeStr();
        Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
    }

    public static void RecordOpenGame()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        playerRecord.lastOpenGameDate = TimeUtils.GetDateTimeStr();
        Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
    }

    public static DateTime GetInstallGameDate()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return TimeUtils.GetDateTime(playerRecord.installGameDate);
    }

    /// <summary>
    /// Compares calendar dates, not 24-hour spans: a sign-up at 23:50 and another at 00:10 the next
    /// day both succeed. signupDays is only ever increased, so it counts total sign-ins, not a
    /// streak.
    /// </summary>
    public static bool Signup()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        if (string.IsNullOrEmpty(playerRecord.lastSignupDate))
        {
            playerRecord.lastSignupDate = TimeUtils.GetDateTimeStr();
            playerRecord.signupDays++;
            Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
            return true;
        }
        else
        {
            var date = TimeUtils.GetDateTime(playerRecord.lastSignupDate);
            if (date.Date < DateTime.Now.Date)
            {
                playerRecord.lastSignupDate = TimeUtils.GetDateTimeStr();
                playerRecord.signupDays++;
                Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
                return true;
            }
            return false;
        }
    }

    public static int GetSignupDays()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return playerRecord.signupDays;
    }

    /// <summary>
    /// Same test as Signup without writing anything, so Signup succeeds right after a true result
    /// here.
    /// </summary>
    public static bool CanSignup()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        if (string.IsNullOrEmpty(playerRecord.lastSignupDate))
        {
            return true;
        }
        else
        {
            var date = TimeUtils.GetDateTime(playerRecord.lastSignupDate);
            if (date.Date < DateTime.Now.Date)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Unlike RecordOpenGame this also stores the app clock and sets AppStatic.isFocusedGame;
    /// SaveLogoutTime mirrors it for leaving.
    /// </summary>
    public static void SaveLoginTime()
    {
        PlayerRecordInfo playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        playerRecord.lastOpenGameDate = TimeUtils.GetDateTimeStr();
        playerRecord.lastOpenGameTime = MonoSingleton<TimeScaleStatic>.inst.GetAppTime();
        Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
        AppStatic.isFocusedGame = true;
    }

    public static void SaveLogoutTime()
    {
        PlayerRecordInfo playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        playerRecord.lastLeaveGameDate = TimeUtils.GetDateTimeStr();
        playerRecord.lastLeaveGameTime = MonoSingleton<TimeScaleStatic>.inst.GetAppTime();
        Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
        AppStatic.isFocusedGame = false;
    }

    /// <summary>
    /// Zeroes only the app-clock values; the stored date strings stay.
    /// </summary>
    public static void ClearGameTime()
    {
        PlayerRecordInfo playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        playerRecord.lastLeaveGameTime = 0;
        playerRecord.lastOpenGameTime = 0;
        Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
    }

    /// <summary>
    /// Measures between the stored open and leave dates, not against now, so it reflects the last
    /// absence only once the open date has been stamped after the leave date.
    /// </summary>
    public static TimeSpan GetOfflineTime()
    {
        PlayerRecordInfo playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        var lastLeave = TimeUtils.GetDateTime(playerRecord.lastLeaveGameDate);
        var lastOpen = TimeUtils.GetDateTime(playerRecord.lastOpenGameDate);
        return TimeUtils.GetTimeSub(lastOpen, lastLeave);
    }

    /// <summary>
    /// Wraps the date's ticks in a TimeSpan, that is, the time elapsed since DateTime.MinValue
    /// rather than a duration since leaving.
    /// </summary>
    public static TimeSpan GetLastLeaveGameTime()
    {
        PlayerRecordInfo playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return new TimeSpan(TimeUtils.GetDateTime(playerRecord.lastLeaveGameDate).Ticks);
    }

    public static TimeSpan GetLastOpenGameTime()
    {
        PlayerRecordInfo playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return new TimeSpan(TimeUtils.GetDateTime(playerRecord.lastOpenGameDate).Ticks);
    }
    
    /// <summary>
    /// Returns the app-clock value saved by SaveLoginTime, or 0 after ClearGameTime or on a new
    /// record.
    /// </summary>
    public static float GetLastOpenTime()
    {
        PlayerRecordInfo playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return playerRecord.lastOpenGameTime;
    }
    public static float GetLastLeaveTime()
    {
        PlayerRecordInfo playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return playerRecord.lastLeaveGameTime;
    }

    public static void SetHasRateUs(bool flag)
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        playerRecord.hasRateUs = flag;
        Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
    }

    public static bool HasRateUs()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return playerRecord.hasRateUs;
    }

    public static DateTime GetNextRateUsTime()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return TimeUtils.GetDateTime(playerRecord.nextRateUsDate);
    }

    /// <summary>
    /// Fractional hours work: 1.5 sets the next prompt 90 minutes from now.
    /// </summary>
    public static void AddRateTimeAfterHour(float h)
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        playerRecord.nextRateUsDate = TimeUtils.GetDateTimeStr(DateTime.Now.AddHours(h));
        Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
    }

    public static bool HasNotification()
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        return playerRecord.hasNotification;
    }

    public static void SetNotification(bool flag)
    {
        var playerRecord = Mgr.saveMgr.Load<PlayerRecordInfo>();
        playerRecord.hasNotification = flag;
        Mgr.saveMgr.Save<PlayerRecordInfo>(playerRecord);
    }
    
}
