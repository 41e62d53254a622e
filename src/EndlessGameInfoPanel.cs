/*
 * Drives the endless-mode top bar. It shows the highest score and the coin count directly, and it
 * eases the displayed score toward the target set by SetTotalScoreAndCoin, stepping it from
 * SupportBehavior's update list. Holding the bottom start area for 0.1 s calls the registered
 * OnPress callback and hides the area. Init must run first, since it fetches the panel component
 * and registers OnUpdate; Close removes OnUpdate again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PririTo;

public class EndlessGameInfoPanel : UIObject, InfoPanel {

    public EndlessGameInfoPanelCom m_panel;
    public System.Action OnPress;
    BuffUICom buffUICom;
    public long score;
    public long coin;
    long targetScore;
    long targetCoin;
    float changeTextTime;


    public override void Init() {
        base.Init();
        m_panel = m_go.GetComponent<EndlessGameInfoPanelCom>();
        AddListener();
        m_panel.WeightTxt.text = "0";
        // Pressing schedules StartGame after 0.1 s and releasing removes it, so only a hold of at
        // least 0.1 s starts the game. OnPress must be registered first, because StartGame calls
        // it without a check.
        m_panel.TouchStartBtnImg.onPointerDown = OnPointDown;
        m_panel.TouchStartBtnImg.onPointerUp = OnPointUp;
        buffUICom = m_panel.buffUICom.GetComponent<BuffUICom>();
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
    }

    public void RegistClickToContinue(System.Action cb) {
        OnPress = cb;
    }

    public void ShowContinueButton(bool flag) {
        m_panel.TouchStartBtnImg.gameObject.SetActive(flag);
    }

    void OnPointDown() {
        SupportBehavior.inst.AddCbAfter(0.1f, StartGame);
    }

    void StartGame() {
        OnPress();
        ShowContinueButton(false);
    }

    void OnUpdate() {
        // Steps at most once every 0.05 s. From 0 toward 40 the shown score runs 10, 17, 22, 26,
        // 29 and so on, and the last steps are 1 each.
        if (Time.time - changeTextTime > 0.05f && score != targetScore) {
            changeTextTime = Time.time;
            // The minimum step of 1 goes toward the target, down as well as up.
            score += (targetScore - score) / 4 != 0 ? (targetScore - score) / 4 : System.Math.Sign(targetScore - score);
            m_panel.WeightTxt.text = StringUtils.GetNumStr(score);
        }
    }

    void OnPointUp() {
        SupportBehavior.inst.RemoveCb(StartGame);
    }

    public void SetHighestScore(long n) {
        m_panel.highestScoreTxt.text = StringUtils.GetNumStr(n);
    }

    public override void Close() {
        if (SupportBehavior.inst != null) {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        }
        base.Close();
    }

    void AddListener() {
    }

    public void SetTotalScoreAndCoin(long totalCoin, long totalScore) {
        // The coin total comes first and the score second, against the order of the method's
        // name; callers must pass them in that order for the score to animate.
        targetCoin = totalCoin;
        targetScore = totalScore;
        if (targetCoin != coin || targetScore != score) {
            // The time is stamped only after 0.5 s without a change, so the first step of a fresh
            // change waits one full 0.05 s interval. Changes that arrive mid-animation keep the
            // running cadence.
            if (Time.time - changeTextTime > .5f) {
                changeTextTime = Time.time;
            }
        }

    }

    public void RefreshProgress(float progress) {
    }

    public void HideScoreText() {
    }

    public void ShowSkillUI(string bChest, float duration) {
        buffUICom.AddSkillUI(bChest, duration);
    }

    public void SetCoin(long c) {
        m_panel.CoinTxt.text = StringUtils.GetNumStr(c);
    }

    public Vector3 GetSpriteFlyToPos(Transform effLayer) {
        return effLayer.InverseTransformPoint(m_panel.WeightTxt.transform.position);
    }

    public void ShowWarnningTip(eChapterType type, System.Action cb) {
        // Only the Reward type shows the container and calls cb after 1 s. For any other type
        // nothing is shown and cb is not called.
        if (type == eChapterType.Reward) {
            m_panel.endlessContainer.SetActive(true);
            SupportBehavior.inst.AddCbAfter(1, () => {
                m_panel.endlessContainer.SetActive(false);
                cb();
            });
        }
    }

    public void RefreshRewardTime(float t) {

    }

    public void ChangeProgressType() {
    }

    public GameObject GetInfoArea() {
        return m_panel.InfoArea;
    }

    public void ShakeCoin() {
    }
}
