/*
 * On Start, applies the saved sound and music flags as volume 1 or 0, starts background music,
 * adds the GamePanel, initializes billing, and schedules a repeating local notification. The
 * volume is set before PlayBGM so the music starts at the saved level.
 */
using UnityEngine;
using DG.Tweening;


public class S1_GameScene : MonoBehaviour
{
    GamePanel pnl;

    const string NOTIFICATION_TITLE = "Got your money!";
    const string NOTIFICATION_CONTEXT = "Lots of money waiting for you here. Click and take a look";

    void Awake()
    {
    }

    void Start()
    {
        SetDefaultAudioSetting();
        Mgr.audioMgr.PlayBGM();
        pnl = Mgr.uiMgr.Add<GamePanel>();
        BillingManager.inst.OnInit();
        LoadNotification();
    }

    void LoadNotification()
    {
        // The PlayerStatic flag is set right after scheduling, so later starts do not add the
        // notification again.
        if (!PlayerStatic.HasNotification())
        {
            NotificationUtils.AddNotificationRepeatDayAfterSec(NOTIFICATION_TITLE, NOTIFICATION_CONTEXT, 
                                30L);
            PlayerStatic.SetNotification(true);
        }
    }

    void SetDefaultAudioSetting()
    {
        bool sound, bgm;
        sound = SaveStatic.GetSound();
        bgm = SaveStatic.GetBGM();
        Mgr.audioMgr.SetVol(sound ? 1 : 0);
        Mgr.audioMgr.SetBGMVol(bgm ? 1 : 0);
    }
}
