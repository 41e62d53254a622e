/*
 * Runs the endless-mode result screen, which has two layouts. One shows the score and a coin
 * reward, plus a multiplier roll and video button when a rewarded ad is ready. The other shows the
 * current and highest score, and its button pays nothing. SetScore must come before ShowEndPanel
 * or ShowCannotGetCoinGroup, otherwise they print 0. The roll flow matches the chapter panel:
 * SetCollect schedules StopRoll, FinishRoll sets totalCoin, OnUpdate grows the pass button, and
 * ReciveCoin flies coins before calling onPassCb.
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
public class EndlessChapterEndPanel : UIObject
{

    //****************UI组件****************
    /// <summary>
    /// 面板GameObject
    /// </summary>
    public EndlessChapterEndPanelCom m_panel;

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
    /// Filled by SetScore; score also gates the interstitials in OnClickPass and
    /// OnClickCannotGetCoinBtn.
    /// </summary>
    private long score;
    private long highestScore;
    /// <summary>
    /// 金币飞行效果工厂
    /// </summary>
    public CoinFactory coinFactory;
    private bool haveAd = true;

    /// <summary>界面刷新</summary>
    public override void Init()
    {
        base.Init();
        Mgr.uiMgr.AddMask(this);
        m_panel = m_go.GetComponent<EndlessChapterEndPanelCom>();
        InitEvents();
        InitComponent();
    }

    /// <summary>
    /// 初始化继续按钮（缩小）
    /// </summary>
    private void InitPassBtn()
    {
        this.defaultPassBtnSize = m_panel.PassBtn.GetComponent<RectTransform>().sizeDelta;
        m_panel.PassBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(defaultPassBtnSize.x, 0);
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    private void InitEvents()
    {
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);

        m_panel.PassBtn.onClick.AddListener(OnClickPass);
        m_panel.WatchVideoBtn.onClick.AddListener(OnClickVideo);
        // Listener for the no-coin layout's button, whose handler reports 0 coins.
        m_panel.CannotGetCoinBtn.onClick.AddListener(OnClickCannotGetCoinBtn);
    }
    
    /// <summary>
    /// 初始化组件
    /// </summary>
    private void InitComponent()
    {
        coinFactory = new CoinFactory(m_panel.transform.parent, true);
        coinStart = null;
        
    }

    /// <summary>
    /// 更改胜利失败
    /// </summary>
    public void ChangeTitle()
    {
        if (isWin)
        {
            Mgr.audioMgr.PlayWin();
            m_panel.TitleTxt.text = Mgr.localizationMgr.GetStr("ChapterEndPanelTitleWin");
        }
        else
        {
            Mgr.audioMgr.PlayShowPanel();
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
        // Only a plain pass press reaches here with coinStart null. After a video, OnClickVideo
        // has set it, so no interstitial follows the rewarded ad.
        if (coinStart == null)
        {
            coinStart = m_panel.PassBtn.transform;
            //分数超过50时延迟播放插屏
            if (score > 50)
            {
                // A score of 50 shows no interstitial and 51 does. The show is delayed half a
                // second through the TryShowIAD wrapper, which gives Close a named callback to
                // cancel.
                SupportBehavior.inst.AddCbAfter(0.5f, TryShowIAD, false);
            }
        }

        ReciveCoin(coinStart, normalCoin);

    }

    private void TryShowIAD()
    {
        Mgr.adMgr.TryShowIAD();

    }
 
    /// <summary>
    /// 点击视频
    /// </summary>
    private void OnClickVideo()
    {
        Mgr.audioMgr.PlayClick();
        Mgr.audioMgr.PlayGetCoins();

        if (Mgr.adMgr.IsRADReady())
        {
            // Pointing coinStart at the video button moves the coin origin and also stops
            // OnClickPass from scheduling an interstitial.
            coinStart = m_panel.WatchVideoBtn.transform;
            Mgr.adMgr.ShowRAD((rewarded) => {
                OnSelectRoll();
            }, "EndlessDoubleVideo");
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

        var coins = coinFactory.CreateUI(start.position, m_panel.transform, count);
        CoinEffCom.BoomAndFlyTo(coins, 200, 50, () =>
        {

            // onPassCb receives money once the coins have landed, not at click time.
            if (onPassCb != null)
            {
                onPassCb(money);
            }
        });
    }
    public void ShowCanGetCoinGroup()
    {
        m_panel.CannotGetCoinGroup.gameObject.SetActive(false);
        m_panel.CanGetCoinGroup.gameObject.SetActive(true);
    }
    public void ShowCannotGetCoinGroup()
    {
        m_panel.CanGetCoinGroup.gameObject.SetActive(false);
        m_panel.CannotGetCoinGroup.gameObject.SetActive(true);
        // The no-coin layout fills both score texts here; the coin layout's score text is filled
        // by ShowEndPanel.
        ShowScoreText();
    }
    public void SetScore(long highest, long current)
    {
        score = current;
        highestScore = highest;
    }
    private void ShowCanGetCoinScoreText()
    {
        m_panel.CanGetCoinScoreText.text = score.GetNumStr();
    }
    private void ShowScoreText()
    {
        m_panel.HighestScoreText.text = highestScore.GetNumStr();
        m_panel.ScoreText.text = score.GetNumStr();
    }
    private void OnClickCannotGetCoinBtn()
    {
        //分数超过50时播放插屏
        if (score > 50)
        {
            Mgr.adMgr.TryShowIAD();
        }

        if (onPassCb != null)
        {
            onPassCb(0);
        }
    }
    /// <summary>
    /// 显示游戏的结束界面，coin表示此次通关获得的金币数量
    /// </summary>
    /// <param name="coin"></param>
    public void ShowEndPanel(long coin)
    {
        this.totalCoin = coin;
        this.normalCoin = coin;//最终换取金币
        Mgr.audioMgr.PlayWin();
        // Clamped before the ad check, so both branches show and pay at least 1; a 0-coin run
        // shows 1, while totalCoin keeps the raw value until FinishRoll overwrites it.
        normalCoin = normalCoin >= 1 ? normalCoin : 1;//保证最小值为1
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.RewardNumTxt.text = normalCoin.GetNumStr();
        ShowCanGetCoinScoreText();
        // With no ad ready, the pass button keeps its full size and only the flat reward is
        // offered.
        if (Mgr.adMgr.IsRADReady())
        {
            this.InitPassBtn();//缩小
            this.SetCollect();
        }else 
        {
            this.HideRewardBtn();
        }
        
    }

    /// <summary>
    /// 设置奖励
    /// </summary>
    public void SetCollect()
    {

        // No clamp is needed here because ShowEndPanel clamps normalCoin before calling; the four
        // values sum to 100.
        Dictionary<string, float> options = new Dictionary<string, float>();
        options.Add("X3", 60);
        options.Add("X5", 37);
        options.Add("X10", 2.9f);
        options.Add("X100", 0.1f);

        m_panel.RollNumLb.SetRandOptions(options);

        SupportBehavior.inst.AddCbAfter(1f, StopRoll, false);
    }

    /// <summary>
    /// 确定滚出来的数值
    /// </summary>
    private void OnSelectRoll()
    {

        // Switches the payout to the rolled amount before reusing the pass flow.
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

        // If GetIntNumber yields 3 for the rolled label and normalCoin is 250, totalCoin becomes
        // 750.
        this.totalCoin = StringUtils.GetIntNumber(rolled) * normalCoin;
        this.canShowPassBtn = true;
        m_panel.WatchVideoBtn.interactable = true;
        //播放长大动画
    }

    /// <summary>
    /// 停止滚动
    /// </summary>
    private void StopRoll()
    {
        // Passes an empty string where the chapter panel passes its tutorial default.
        m_panel.RollNumLb.Select(FinishRoll, string.Empty);
    }

    /// <summary>
    /// 滚动按钮长大
    /// </summary>
    private void OnUpdate()
    {
        if (canShowPassBtn && !this.finishChangePassBtn)
        {
            Vector2 vec = m_panel.PassBtn.GetComponent<RectTransform>().sizeDelta;
            // Closes 20% of the remaining height each frame and snaps to the stored size once
            // within 5 units.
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
        m_panel.WatchVideoBtn.onClick.RemoveListener(OnClickVideo);
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(StopRoll);
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
            // Also cancels a pending delayed interstitial, so it cannot show after the panel
            // closes.
            SupportBehavior.inst.RemoveCb(TryShowIAD);
        }
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }
}
