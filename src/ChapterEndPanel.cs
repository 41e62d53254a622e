/*
 * Runs the end-of-chapter reward screen. ShowEndPanel stores the earned coins. When a rewarded ad
 * is ready, or in the tutorial, it collapses the pass button, loads multiplier labels into the
 * roll component and schedules StopRoll one second later. StopRoll hands the rolled label to
 * FinishRoll, which sets totalCoin, enables the video button and lets OnUpdate grow the pass
 * button back. The pass button pays normalCoin, while the rewarded-ad callback swaps in totalCoin
 * through OnSelectRoll. Either way, ReciveCoin spawns flying coins and passes the amount to
 * onPassCb once they land.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PririTo;

/// <summary>
/// Chapter结算面板，广告实现类
/// </summary>
public class ChapterEndPanel : UIObject
{

    //****************UI组件****************
    /// <summary>
    /// 面板GameObject
    /// </summary>
    public ChapterEndPanelCom m_panel;

    //****************变量****************
    /// <summary>
    /// 由界面外部引用
    /// </summary>
    public System.Action<long> onPassCb;   

    //***************广告展示数据******************

    /// <summary>
    /// 基础金币
    /// </summary>
    private long normalCoin;
    /// <summary>
    /// 是否胜利
    /// </summary>
    public bool isWin;
    /// <summary>
    /// 实际金币
    /// </summary>
    private long totalCoin;
    /// <summary>
    /// 是否能显示金币按钮
    /// </summary>
    private bool canShowPassBtn;
    /// <summary>
    /// 金币按钮原始尺寸
    /// </summary>
    private Vector2 defaultPassBtnSize;
    /// <summary>
    /// 完成长大动画
    /// </summary>
    private bool finishChangePassBtn;
    /// <summary>
    /// 是否是新手教程
    /// </summary>
    public bool isTutorial;
    /// <summary>
    /// 金币飞行效果工厂
    /// </summary>
    public CoinFactory coinFactory;
    private bool haveAd = true;

    /// <summary>界面刷新</summary>
    public override void Init()
    {
        base.Init();
        // m_panel has to be fetched first, since InitEvents and InitComponent both dereference it.
        m_panel = m_go.GetComponent<ChapterEndPanelCom>();
        InitEvents();
        InitComponent();
        Mgr.uiMgr.AddMask(this);
    }

    /// <summary>
    /// 初始化继续按钮（缩小）
    /// </summary>
    private void InitPassBtn()
    {
        // Stores the designed size so OnUpdate knows what height to grow back to, then collapses
        // only the height to 0 and keeps the width.
        this.defaultPassBtnSize = m_panel.PassBtn.GetComponent<RectTransform>().sizeDelta;
        m_panel.PassBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(defaultPassBtnSize.x, 0);
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    private void InitEvents()
    {
        // OnUpdate runs every frame from here on but does nothing until FinishRoll sets
        // canShowPassBtn; Close removes it again.
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);

        m_panel.PassBtn.onClick.AddListener(OnClickPass);
        m_panel.WatchVideoBtn.onClick.AddListener(OnClickVideo);
    }
    
    /// <summary>
    /// 初始化组件
    /// </summary>
    private void InitComponent()
    {
        coinFactory = new CoinFactory(m_panel.transform.parent, true);
        // A null coinStart marks the panel as not yet paid, so the first plain pass press tries an
        // interstitial.
        coinStart = null;
        
    }

    /// <summary>
    /// 更改胜利失败
    /// </summary>
    public void ChangeTitle()
    {
        // The caller sets isWin before calling; the sound, the win or fail image and the localized
        // title all follow it.
        if (isWin)
        {
            Mgr.audioMgr.PlayWin();
            m_panel.WinImg.gameObject.SetActive(true);
            m_panel.TitleTxt.text = Mgr.localizationMgr.GetStr("ChapterEndPanelTitleWin");
        }
        else
        {
            Mgr.audioMgr.PlayShowPanel();
            m_panel.FailImg.gameObject.SetActive(true);
            m_panel.TitleTxt.text = Mgr.localizationMgr.GetStr("ChapterEndPanelTitleFail");
        }
    }

    /// <summary>
    /// 设置领取回调
    /// </summary>
    public void InitDatas(System.Action<long> cb)
    {
        onPassCb = cb;
    }

    /// <summary>
    /// 隐藏视频
    /// </summary>
    private void HideRewardBtn()
    {
        m_panel.WatchVideoBtn.gameObject.SetActive(false);
    }

    private Transform coinStart;

    /// <summary>
    /// 点击按钮表示确定
    /// </summary>
    private void OnClickPass()
    {
        Mgr.audioMgr.PlayClick();
        Mgr.audioMgr.PlayGetCoins();
        // Neither a second press nor the video after it can pay again.
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.PassBtn.interactable = false;
        // coinStart is still null only when no video was started, so the interstitial is tried on
        // the plain pass path alone and coins fly from the pass button.
        if(coinStart == null)
        {
            Mgr.adMgr.TryShowIAD();
            coinStart = m_panel.PassBtn.transform;
        }

        // Pays normalCoin, which OnSelectRoll has already replaced with the rolled totalCoin when
        // this call comes from the video path.
        ReciveCoin(coinStart, normalCoin);

    }
    

    /// <summary>
    /// 点击视频
    /// </summary>
    private void OnClickVideo()
    {
        Mgr.audioMgr.PlayClick();
        Mgr.audioMgr.PlayGetCoins();
        
        // Without a ready ad the click only plays sounds and nothing is paid.
        if (Mgr.adMgr.IsRADReady())
        {
            // Set once an ad is shown, so the later OnClickPass flies coins from the video button.
            coinStart = m_panel.WatchVideoBtn.transform;
            // ShowRAD calls back only when the ad ran to its end.
            Mgr.adMgr.ShowRAD((rewarded) => {
                OnSelectRoll();
            }, "DoubleChapterRewardVideo");
        }
    }

    /// <summary>
    /// 领取按钮
    /// </summary>
    /// <param name="money"></param>
    private void ReciveCoin(Transform start, long money)
    {
        int count = 0;
        // The coin sprite count scales with the payout: 499 gives 10, 500 to 1999 give 20, 2000
        // and up give 30.
        if(money< 500)
        {
            count = 10;
        }else if(money < 2000)
        {
            count = 20;
        }else
        {
            count = 30;
        }

        var coins = coinFactory.CreateUI(start.position, m_panel.transform, count);
        CoinEffCom.BoomAndFlyTo(coins, 200, 50, () => {
            

            // onPassCb gets the amount only in the completion callback, after the coins finish
            // flying, and is skipped if InitDatas never set it.
            if(onPassCb != null)
            {
                onPassCb(money);
            }
        });
    }

    /// <summary>
    /// 显示游戏的结束界面，coin表示此次通关获得的金币数量
    /// </summary>
    /// <param name="coin"></param>
    public void ShowEndPanel(long coin)
    {
        this.totalCoin = coin;
        this.normalCoin = coin;//最终换取金币
        // The video button stays disabled until FinishRoll has a rolled multiplier to offer.
        m_panel.WatchVideoBtn.interactable = false;

        // The normal path rolls only when a rewarded ad is ready, otherwise it shows the flat
        // reward and hides the video button; the tutorial path rolls without checking ad
        // readiness.
        if (!isTutorial)//普通流程
        {
            if (Mgr.adMgr.IsRADReady())
            {
                this.InitPassBtn();//缩小
                this.SetCollect();
            }
            else
            {
                // A run worth 0 coins still shows and pays 1.
                normalCoin = normalCoin >= 1 ? normalCoin : 1;//保证最小值为1
                m_panel.RewardNumTxt.text = normalCoin.GetNumStr();
                this.HideRewardBtn();
            }

        }
        else //新手流程
        {
            this.InitPassBtn();//缩小
            this.SetTutorial();
            this.SetCollect();
        }
    }

    private string defaultReward = string.Empty;
    const string defaultImgPath = "Enemy/ball_s_front";
    private void SetTutorial()
    {
        // StopRoll passes this to Select; outside the tutorial it stays empty.
        defaultReward = "x2";
        m_panel.VideoImg.overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, defaultImgPath);
    }

    /// <summary>
    /// 获取视频按钮
    /// </summary>
    /// <returns></returns>
    public Transform GetVideoBtn()
    {
        return m_panel.WatchVideoBtn.transform;
    }

    /// <summary>
    /// 设置奖励
    /// </summary>
    public void SetCollect()
    {
        // Clamped here as well because the ad-ready and tutorial paths reach SetCollect without
        // the clamp in ShowEndPanel.
        normalCoin = normalCoin >= 1 ? normalCoin : 1;//保证最小值为1
        m_panel.RewardNumTxt.text = normalCoin.GetNumStr();

        Dictionary<string, float> options = new Dictionary<string, float>();
        // The four values sum to 100.
        options.Add("X3", 60);
        options.Add("X5", 37);
        options.Add("X10", 2.9f);
        options.Add("X100", 0.1f);

        m_panel.RollNumLb.SetRandOptions(options);

        // StopRoll fires one second later; Close cancels it if the panel goes away first.
        SupportBehavior.inst.AddCbAfter(1f, StopRoll, false);
    }

    /// <summary>
    /// 确定滚出来的数值
    /// </summary>
    private void OnSelectRoll()
    {

        // totalCoin already holds the rolled multiplier times normalCoin from FinishRoll, so this
        // is where the video path takes the larger payout.
        normalCoin = totalCoin;
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.PassBtn.interactable = false;
        this.OnClickPass();
    }

    /// <summary>
    /// 完成数字滚动
    /// </summary>
    /// <param name="rolled"></param>
    private void FinishRoll(string rolled)
    {

        // If GetIntNumber yields 5 for the rolled label and normalCoin is 120, totalCoin becomes
        // 600.
        this.totalCoin = StringUtils.GetIntNumber(rolled) * normalCoin;
        m_panel.WatchVideoBtn.interactable = true;
        this.canShowPassBtn = true;

        //播放长大动画
    }

    /// <summary>
    /// 停止滚动
    /// </summary>
    private void StopRoll()
    {
        m_panel.RollNumLb.Select(FinishRoll, defaultReward);
    }

    /// <summary>
    /// 滚动按钮长大
    /// </summary>
    private void OnUpdate()
    {
        if (canShowPassBtn && !finishChangePassBtn)
        {
            Vector2 vec = m_panel.PassBtn.GetComponent<RectTransform>().sizeDelta;
            // Each frame closes 20% of the remaining gap and snaps once the gap is under 5 units:
            // from 0 toward 100 the heights run 20, 36, 48.8 and so on, about 14 frames before the
            // snap.
            if (Mathf.Abs(vec.y - defaultPassBtnSize.y) >= 5)
            {
                vec.y = Mathf.Lerp(vec.y, defaultPassBtnSize.y, 0.2f);
            }
            else
            {
                vec.y = defaultPassBtnSize.y;
                this.finishChangePassBtn = true;
            }
            m_panel.PassBtn.GetComponent<RectTransform>().sizeDelta = vec;
        }
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        m_panel.WatchVideoBtn.onClick.RemoveListener(OnClickVideo);
        if (SupportBehavior.inst != null)
        {
            // Cancels the pending StopRoll, so a panel closed within its first second does not
            // call Select afterwards.
            SupportBehavior.inst.RemoveCb(StopRoll);
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        }

        base.Close();
    }
}
