/*
 * Offers offline earnings on a paused screen. ShowReward turns the offline span into whole hours
 * clamped to 1..10 and sets the base gold. If a rewarded ad is ready, it collapses the collect
 * button and starts a multiplier roll that StopRoll ends. FinishRoll then multiplies totalCoin,
 * enables the video button and lets OnUpdate grow the collect button back. Either claim disables
 * both buttons, flies coins and credits them before ClosePanel.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using PririTo;
using UnityEngine.UI;

public class OfflineRewardPanel : UIObject
{
    public OfflineRewardPanelCom m_panel;
    int offlineTime;
    public CoinFactory coinFactory;
    RollNumCom rollCom;
    /// <summary>
    /// Starts as the base gold and becomes the multiplied amount once the roll finishes; only the
    /// video claim pays it.
    /// </summary>
    long totalCoin = 0;
    bool canShowPassBtn;
    Vector2 defaultPassBtnSize;
    bool finishChangePassBtn = false;

    public override void Init()
    {
        base.Init();
        Mgr.uiMgr.AddMask(this);
        // Paired with ResumeGame in Close.
        TimeScaleStatic.PauseGame();
        
        m_panel = m_go.GetComponent<OfflineRewardPanelCom>();
        InitEvents();
        InitComponents();
    }
    void InitPassBtn()
    {
        defaultPassBtnSize = m_panel.CollectBtn.GetComponent<RectTransform>().sizeDelta;
        // Collapses the collect button to zero height; OnUpdate restores it to the stored height
        // after the roll.
        m_panel.CollectBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(defaultPassBtnSize.x, 0);
    }
    void InitEvents()
    {
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
        m_panel.CollectBtn.onClick.AddListener(OnClickCollect);
        m_panel.WatchVideoBtn.onClick.AddListener(OnClickTriple);
    }

    void InitComponents()
    {
        coinFactory = new CoinFactory(m_panel.transform.parent, true);
        rollCom = m_panel.transform.Find("MiddleRoot/WatchVideoBtn/Reward").GetComponent<RollNumCom>();

        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
    }
    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);

        TimeScaleStatic.ResumeGame();
        m_panel.CollectBtn.interactable = true;
        m_panel.WatchVideoBtn.interactable = true;
        base.Close();
    }
    void HideRewardBtn()
    {
        m_panel.WatchVideoBtn.gameObject.SetActive(false);
    }
    /// <summary>
    /// 展示离线收益面板
    /// </summary>
    /// <param name="tsp">离线时长</param>
    public void ShowReward(TimeSpan tsp)
    {
        Mgr.audioMgr.PlayShowPanel();
        int days = tsp.Days;
        int hours = tsp.Hours;

        //按照时间计算价格，并且限制最大离线时间
        offlineTime = days * 24 + hours;
        offlineTime = Mathf.Clamp(offlineTime, 1, 10);
        totalCoin = GetGold(offlineTime);
        // Kept disabled until FinishRoll, so the video reward cannot be claimed before the
        // multiplier is applied.
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.RewardNumTxt.text = StringUtils.GetNumStr(GetGold(offlineTime));
        if (Mgr.adMgr.IsRADReady())
        {
            InitPassBtn();
            SetCollect();
        }
        else
        {
            HideRewardBtn();
        }
    }
    void SetCollect()
    {
        if (rollCom != null)
        {
            Dictionary<string, float> options = new Dictionary<string, float>();
            // The values sum to 100, and X100 is given 0.
            options.Add("X3", 65);
            options.Add("X5", 34);
            options.Add("X10", 1);
            options.Add("X100", 0);
            rollCom.SetRandOptions(options);
        }
        // Ends the roll through StopRoll after a delay of 1.5 passed to AddCbAfter.
        SupportBehavior.inst.AddCbAfter(1.5f, StopRoll, true);
    }
    public void OnClickCollect()//领取离线收益
    {
        Mgr.audioMgr.PlayClick();

        Mgr.audioMgr.PlayGetCoins();
        // Both buttons are disabled so a second click cannot start another payout while the coins
        // fly.
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.CollectBtn.interactable = false;
        ReciveCoin(m_panel.CollectBtn.transform, GetGold(offlineTime));
    }
    public void OnClickTriple()//领取倍数离线收益
    {
        Mgr.audioMgr.PlayClick();

        Mgr.audioMgr.PlayGetCoins();
        if (Mgr.adMgr.IsRADReady())
        {
            Mgr.adMgr.ShowRAD((rewarded) =>
            {
                m_panel.WatchVideoBtn.interactable = false;
                m_panel.CollectBtn.interactable = false;
                ReciveCoin(m_panel.WatchVideoBtn.transform, totalCoin);
            }, "DoubleOfflineRewardVideo");
        }
    }
    void OnUpdate()
    {
        if (canShowPassBtn && finishChangePassBtn == false)
        {
            Vector2 tempSize = m_panel.CollectBtn.GetComponent<RectTransform>().sizeDelta;
            // Each frame moves the height 20% of the remaining gap toward the default, for example
            // 0, 20, 36 toward 100, and snaps once the gap is under 5, which ends the animation.
            if (Mathf.Abs(tempSize.y - defaultPassBtnSize.y) >= 5)
            {
                tempSize.y = Mathf.Lerp(tempSize.y, defaultPassBtnSize.y, 0.2f);
            }
            else
            {
                tempSize.y = defaultPassBtnSize.y;
                finishChangePassBtn = true;
            }
            m_panel.CollectBtn.GetComponent<RectTransform>().sizeDelta = tempSize;
        }
    }

    /// <summary>
    /// 获取金币动画
    /// </summary>
    /// <param name="start">开始位置</param>
    /// <param name="money">金币数量</param>
    void ReciveCoin(Transform start, long money)
    {
        int count = 0;
        // The coin count depends on the amount: 499 gives 10 coins, 500 to 1999 give 20, and 2000
        // or more give 30.
        if (money < 500)
        {
            count = 10;
        }
        else if (money < 2000)
        {
            count = 20;
        }
        else
        {
            count = 30;
        }
        List<GameObject> coins = coinFactory.CreateUI(start.position, m_panel.transform, count);

        CoinEffCom.BoomAndFlyTo(coins, 200, 50, () =>
        {
            // The coins are credited only after the fly animation finishes, and the panel closes
            // right after.
            SaveStatic.IncreaseCoin(money);
            ClosePanel();
        });
    }

    void StopRoll()
    {
        rollCom.Select(FinishRoll);
    }
    void FinishRoll(string rolled)
    {
        int multiple = rolled.GetIntNumber();
        // totalCoin is multiplied by the integer GetIntNumber returns for the selected label.
        totalCoin = multiple * totalCoin;
        m_panel.WatchVideoBtn.interactable = true;
        canShowPassBtn = true;
    }
    public long GetGold(int hours)
    {
        float perHour = SaveStatic.GetOfflineCoin();
        
        // Rounds up, so 3 hours at 12.5 per hour gives 38.
        return Mathf.CeilToInt(hours * perHour);
    }

    public void ClosePanel()
    {
        coinFactory.Dispose();
        // Unregisters the OnUpdate added in InitEvents.
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        Mgr.uiMgr.Close<OfflineRewardPanel>();
    }
}
