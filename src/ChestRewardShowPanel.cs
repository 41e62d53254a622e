/*
 * Shows the single reward a chest dropped, with a plain collect button and, when a rewarded ad is
 * ready, a watch-video button. The panel pays nothing itself: each button only plays sounds and
 * invokes the callback the caller assigned. ShowChestReward picks which reward group to reveal
 * from the enum value.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PririTo;

/// <summary>
/// 结算的时候弹出
/// </summary>
public class ChestRewardShowPanel : UIObject
{
    /// <summary>
    /// 面板GameObject
    /// </summary>
    public ChestRewardShowPanelCom m_panel;

    private eChestRewardType type;
    public long RewardCoinNum { get; set; }

    public int NoAdDurationTime { get; set; }

    //****************变量****************
    /// <summary>
    /// 普通领取按钮事件
    /// </summary>
    public Action RewardCollectCb;
    /// <summary>
    /// 广告领取按钮事件
    /// </summary>
    public Action RewardWatchVideoCb;
    private bool haveAd = true;

    /// <summary>界面刷新</summary>
    public override void Init()
    {
        base.Init();
        Mgr.uiMgr.AddMask(this);
        m_panel = m_go.GetComponent<ChestRewardShowPanelCom>();
        this.AddListener();
        // Video button visibility is decided once, at init, and is not refreshed if an ad becomes
        // ready later.
        this.ShowAd();
    }
    private void AddListener()
    {
        m_panel.WatchVideoBtn.onClick.AddListener(OnClickWatchVideoBtn);
        m_panel.CollectBtn.onClick.AddListener(OnClickCollectBtn);
    }
    private void RemoveListener()
    {
        m_panel.WatchVideoBtn.onClick.RemoveListener(OnClickWatchVideoBtn);
        m_panel.CollectBtn.onClick.RemoveListener(OnClickCollectBtn);
    }
    private void ShowAd()
    {
        if (Mgr.adMgr.IsRADReady())
        {
            m_panel.WatchVideoBtn.gameObject.SetActive(true);
        }
        else
        {
            m_panel.WatchVideoBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 点击广告领取
    /// </summary>
    private void OnClickWatchVideoBtn()
    {
        // The sounds play only when a callback is assigned, so an unset callback leaves the click
        // silent and inert.
        if (RewardWatchVideoCb != null)
        {
            Mgr.audioMgr.PlayClick();
            Mgr.audioMgr.PlayGetCoins();
            RewardWatchVideoCb();
        }
    }
    /// <summary>
    /// 点击普通领取
    /// </summary>
    private void OnClickCollectBtn()
    {
        if (RewardCollectCb != null)
        {
            Mgr.audioMgr.PlayClick();
            Mgr.audioMgr.PlayGetCoins();
            RewardCollectCb();
        }
    }
    /// <summary>
    /// 根据宝箱获得的奖励，显示对应的UI
    /// </summary>
    /// <param name="e"></param>
    public void ShowChestReward(eChestRewardType e)
    {
        // RewardCoinNum or NoAdDurationTime must be set before this call because their values are
        // read here. The method only turns groups on, so a second call would leave two groups
        // visible.
        type = e;
        switch (type)
        {
            case eChestRewardType.Coin:
                m_panel.RewardCoin.SetActive(true);
                //设置显示的金币数量
                m_panel.RewardCoinText.text = RewardCoinNum.ToString();
                break;
            case eChestRewardType.LevelUp:              
                m_panel.RewardLevelUp.SetActive(true);
         
                break;
            case eChestRewardType.NoAdWithTime:
                m_panel.RewardNoAdWithTime.SetActive(true);
                //设置显示的免广告时长
                m_panel.RewardNoAdWithTimeText.text = NoAdDurationTime.ToString()+":00:00";
                break;
            case eChestRewardType.NoAdWithoutTime:
                m_panel.RewardNoAdWithoutTime.SetActive(true);
                break;
            default:
                break;
        }


    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        // Detaches both button listeners that AddListener attached in Init.
        RemoveListener();
        base.Close();
    }
}
