/*
 * Drives the normal-chapter top bar and start area: chapter numbers, a progress bar that can be
 * switched to a reward timer, a coin counter, timed reward and boss warnings, and a coin-shake
 * effect. Coin values go to GameInfoPanelCom as a target, and that component eases the shown
 * number itself. Holding the start area for 0.1 s calls OnPress. OnUpdate is registered in Init
 * and removed in Close.
 */
using PririTo;
using UnityEngine.UI;
using UnityEngine;

public class GameInfoPanel : UIObject, InfoPanel {

    public GameInfoPanelCom m_panel;
    BuffUICom buffUICom;
    public System.Action OnPress;
    float clickTime;
    bool canBeHitScale;
    private float beHitTime;
    private float lastChangeScaleTime;
    private float lastBeHitTime;

    public override void Init() {
        base.Init();
        m_panel = m_go.GetComponent<GameInfoPanelCom>();
        m_panel.TouchTrigger.onPointerDown = OnPointDown;
        m_panel.TouchTrigger.onPointerUp = OnPointUp;
        SetCoin(0);
        buffUICom = m_panel.buffUICom.GetComponent<BuffUICom>();
        InitChp();
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
    }

    void InitChp() {
        // The saved id is zero-based. For id 4 the labels read 5 for the current chapter, 4 for
        // the previous and 6 for the next.
        int nowChp = SaveStatic.GetCurrentChapterId();
        m_panel.CurChapterIdTxt.text = (nowChp + 1).ToString();
        m_panel.PrevChapterIdTxt.text = nowChp.ToString();
        m_panel.NextChapterIdTxt.text = (nowChp + 2).ToString();
    }
    public void RegistClickToContinue(System.Action cb) {
        OnPress = cb;
    }

    public void ShowContinueButton(bool flag) {
        m_panel.TouchTrigger.gameObject.SetActive(flag);
    }

    public void SetTotalScoreAndCoin(long totalCoin, long totalScore) {
    }

    public void ShowSkillUI(string bChest, float duration) {
        buffUICom.AddSkillUI(bChest, duration);
    }

    public void RefreshProgress(float progress) {
        m_panel.progressBar.SetProgress(progress);
        // Progress is taken as a 0 to 1 fraction and shown as a floored percent, so 0.456 reads
        // 45.
        m_panel.ProgressText.text = Mathf.FloorToInt(progress * 100).ToString();

    }
    public void ChangeProgressType() {
        m_panel.Progress.gameObject.SetActive(false);
        // Hides both progress displays and shows the reward timer in their place.
        m_panel.RewardTime.gameObject.SetActive(true);
        m_panel.progressBar.gameObject.SetActive(false);
    }

    public void RefreshRewardTime(float t) {
        // Shows two decimals and at least one integer digit, so 3.1 appears as 3.10s.
        m_panel.RewardTimeText.text = t.ToString("#0.00") + "s";
    }
    public Vector3 GetSpriteFlyToPos(Transform effLayer) {
        return effLayer.InverseTransformPoint(m_panel.CoinTxt.transform.position);

    }

    /// <summary>
    /// Reward shows its banner for 1 s. Boss plays a sound and shows its banner for 3.5 s. Each
    /// then calls cb. Normal and Tutorial1 show nothing and do not call cb.
    /// </summary>
    public void ShowWarnningTip(eChapterType type, System.Action cb) {
        switch (type) {
            case eChapterType.Normal:
                break;
            case eChapterType.Reward:
                m_panel.rewardContainer.SetActive(true);
                SupportBehavior.inst.AddCbAfter(1, () => {
                    m_panel.rewardContainer.SetActive(false);
                    cb();
                });
                break;
            case eChapterType.Boss:
                Mgr.audioMgr.PlayShowWarnningBoss();
                m_panel.bossContainer.SetActive(true);
                SupportBehavior.inst.AddCbAfter(3.5f, () => {
                    m_panel.bossContainer.SetActive(false);
                    cb();
                });
                break;
            case eChapterType.Tutorial1:
                break;
        }
    }

    public void SetCoin(long v) {
        // Only sets the target; GameInfoPanelCom's Update moves the shown value toward it.
        m_panel.targetCoin = v;
    }

    public void HideScoreText() {
        m_panel.RewardTime.gameObject.SetActive(false);
    }

    public override void Close() {
        base.Close();
        if (SupportBehavior.inst != null) {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        }

    }

    void OnPointDown() {
        SupportBehavior.inst.AddCbAfter(0.1f, StartGame);
    }

    void StartGame() {
        OnPress();
        ShowContinueButton(false);
    }

    void OnPointUp() {
        SupportBehavior.inst.RemoveCb(StartGame);
    }

    public void AddScore(int n) {
    }

    public void SetHighestScore(long number) {
    }

    public GameObject GetInfoArea() {
        return m_panel.InfoArea;
    }

    public void ShakeCoin() {
        // Each call queues one more frame of scale toggling in OnUpdate.
        lastBeHitTime = TimeScaleStatic.inst.GetEnemyTime();
        beHitTime++;
    }

    void OnUpdate() {
        // While queued frames remain, each update flips the coin background and text between scale
        // 1 and 1.4. Once the frames run out, both are reset to 1. Three calls in a row give 1.4,
        // 1, 1.4, then 1 on the next frame.
        if (beHitTime > 0) {
            beHitTime--;
            lastChangeScaleTime = TimeScaleStatic.inst.GetEnemyTime();
            //这里直接硬编码，因为频繁调用DoScale并不好
            m_panel.CoinBg.localScale = m_panel.CoinBg.localScale == Vector3.one ? new Vector3(1.4f, 1.4f, 1.4f) : Vector3.one;
            m_panel.CoinTxt.transform.localScale = m_panel.CoinTxt.transform.localScale == Vector3.one ? new Vector3(1.4f, 1.4f, 1.4f) : Vector3.one;
        } else {
            beHitTime = 0;
            m_panel.CoinBg.localScale = Vector3.one;
            m_panel.CoinTxt.transform.localScale = Vector3.one;
        }
    }
}
