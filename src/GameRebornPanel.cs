/*
 * Shows a five-second revive offer. A border fill and a whole-second label count down in app time,
 * pausing while the app is in the background; at zero the panel closes and the plane dies. Tapping
 * the video button when a rewarded ad is ready stops the countdown and revives the chapter in the
 * ad callback. SetChapter must be called before either path runs, since both use chapterCom.
 */
using PririTo;
using UnityEngine;
using UnityEngine.UI;

public class GameRebornPanel : UIObject {

    public GameRebornPanelCom m_panel;
    float startTime;
    ChapterCom chapterCom;
    float totalLeaveTime;
    float lastOpen;
    float lastLeave;
    float sumSec = 5f;

    public override void Init() {
        base.Init();
        m_panel = m_go.GetComponent<GameRebornPanelCom>();
        startTime = TimeScaleStatic.inst.GetAppTime();
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
        m_panel.VideoBtn.onClick.AddListener(OnClickRebornBtn);
        Mgr.uiMgr.AddMask(this);
    }

    public void SetChapter(ChapterCom c) {
        chapterCom = c;
        // The plane cannot fly while the offer is open.
        chapterCom.planeCom.CanFly = false;
    }

    void OnUpdate() {
        float stopTime = StopTime();
        if (stopTime < 0) {
            return;
        }
        // Remaining time is sumSec minus elapsed app time minus time spent away. Started at 10,
        // with a leave at 12 and a return at 20, the time left at 21 is 5 - (11 - 8) = 2.
        if (sumSec - (TimeScaleStatic.inst.GetAppTime() - startTime - stopTime) <= 0) {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
            Mgr.uiMgr.Close<GameRebornPanel>(false);
            chapterCom.planeCom.Dead();
        } else {
            m_panel.BorderImg.fillAmount = Mathf.Clamp((sumSec - (TimeScaleStatic.inst.GetAppTime() - startTime - stopTime)) / sumSec, 0, 1);
            m_panel.VideoRebornLbTxt.text = (sumSec - (TimeScaleStatic.inst.GetAppTime() - startTime - stopTime)).ToString("0");
        }
    }

    /// <summary>
    /// 获取停止了多久了
    /// </summary>
    /// <returns></returns>
    float StopTime() {
        if (PlayerStatic.GetLastOpenTime() < PlayerStatic.GetLastLeaveTime()) //判断从后台回来，从复活界面看视频你马上退出等统计离开的情况
        {   //一直没回来
            return -1;
        } else if (PlayerStatic.GetLastOpenTime() > startTime && PlayerStatic.GetLastLeaveTime() > startTime) //该准备阶段没有打开过X游戏打开过的情况
        {   //回来了
            if (PlayerStatic.GetLastLeaveTime() != lastLeave && PlayerStatic.GetLastOpenTime() != lastOpen) { //防止在update里重复加
                // Only leave and open times that both fall after the panel opened count, so time
                // away before the offer appeared is ignored.
                totalLeaveTime += PlayerStatic.GetLastOpenTime() - PlayerStatic.GetLastLeaveTime();
                lastLeave = PlayerStatic.GetLastLeaveTime();
                lastOpen = PlayerStatic.GetLastOpenTime();
            }
            return totalLeaveTime;
        }
        return 0;
    }

    private void OnClickRebornBtn() {
        //中断循环
        Mgr.audioMgr.PlayClick();
        // The countdown stops once an ad is shown; with no ad ready it runs on.
        if (Mgr.adMgr.IsRADReady()) {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
            // The callback revives without checking rewarded. The placement string depends on
            // whether the chapter is an EndlessChapterCom.
            Mgr.adMgr.ShowRAD(rewarded => {
                Mgr.uiMgr.Close<GameRebornPanel>(false);
                chapterCom.Reborn();
            }, (chapterCom is EndlessChapterCom) ? "EndlessReviveVideo" : "NormalReviveVideo");
        }
    }

    public override void Close() {
        Mgr.uiMgr.CloseMask(this);
        TimeScaleStatic.ResumeGame();
        m_panel.VideoBtn.onClick.RemoveListener(OnClickRebornBtn);
        if (SupportBehavior.inst != null) {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        }
        // Close resumes the game and sets the time scale back to 1, whichever way the panel ends.
        Time.timeScale = 1;
        base.Close();
    }

}
