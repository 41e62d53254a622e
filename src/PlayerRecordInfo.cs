/*
 * Persistent play-history record read and written through PlayerStatic; dates are strings made by
 * TimeUtils.GetDateTimeStr and parsed back with TimeUtils.GetDateTime.
 */
using System;
using System.Collections.Generic;

public class PlayerRecordInfo : BaseSaveInfo
{
    public string installGameDate;
    public string lastOpenGameDate;
    public string lastLeaveGameDate;

    public string lastSignupDate; //签到时间
    public string nextRateUsDate; //下一次评分时间
    public bool hasRateUs;
    public int signupDays; //签到时数

    public List<int> tutorialRecord; //记录教程完成情况

    //广告记录
    public string lastWatchADTime;
    public int rewardVideoWatchedNum;
    public int watchVideoNumToday;

    public bool hasNotification;

    /// <summary>
    /// App-clock values from TimeScaleStatic.GetAppTime; InitDefault leaves them at 0.
    /// </summary>
    public float lastOpenGameTime;
    public float lastLeaveGameTime;
    public override void InitDefault()
    {
        lastLeaveGameDate = TimeUtils.GetDateTimeStr();
        installGameDate = TimeUtils.GetDateTimeStr();
        lastOpenGameDate = TimeUtils.GetDateTimeStr();
        lastWatchADTime = TimeUtils.GetDateTimeStr();
        // The first rating prompt becomes due two hours after the record is created.
        nextRateUsDate = TimeUtils.GetDateTimeStr(DateTime.Now.AddHours(2));
        hasRateUs = false;
        // An empty string marks that the player has never signed up; Signup and CanSignup test for
        // it.
        lastSignupDate = String.Empty;
        signupDays = 0;
        tutorialRecord = new List<int>();
        rewardVideoWatchedNum = 0;
        watchVideoNumToday = 0;
        hasNotification = false;
    }
}
