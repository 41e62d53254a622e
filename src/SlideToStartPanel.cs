/*
 * Runs the start screen shown before a game, reading saved progress, coins, levels and settings
 * through SaveStatic and drawing them onto the SlideToStartPanelCom fetched in Init. Init has to
 * run first; it sets up the guide or signup, then the panel, then the data, then the listeners,
 * and finally the new-plane counter. InitDatas is the shared redraw: every upgrade click or coin,
 * free-upgrade or plane event changes saved data and then calls it, and it ends in SelectTab,
 * which shows the selected attribute and picks which upgrade button appears. A timed big-sale
 * button counts down through an update hook on SupportBehavior. Starting either mode drops all
 * listeners, slides the panel parts off screen and runs the matching callback one second later.
 */
using PririTo;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlideToStartPanel : UIObject
{
    /// <summary>
    /// Assigned from m_go at the start of Init; every other method reaches the UI through it, so
    /// nothing else may run before that assignment.
    /// </summary>
    public SlideToStartPanelCom m_panel;
    /// <summary>
    /// Run one second after the exit animation starts; if it is null, the normal mode button only
    /// plays the click sound and the panel stays open.
    /// </summary>
    public Action onClickStartCallback;
    public Action onClickEndlessStartCallback;

    /// <summary>
    /// Tab that is currently selected; the ad, free and gold upgrade handlers use it to pick which
    /// level rises by one. Before the first SelectTab it holds the enum's default value.
    /// </summary>
    private ePanelAttribute currentAttribute;
    /// <summary>
    /// Rebuilt on each InitPlaneModel call, along with the plane model that planeCom holds.
    /// </summary>
    private PlaneFactory planeFactory;
    private PlaneCom planeCom;

    /// <summary>
    /// Reports new planes to OnNewPlaneChanges; created last in Init and disposed in Close.
    /// </summary>
    private RewardADCounter adCounter;

    /// <summary>
    /// Gates the countdown in OnUpdate; it is set and cleared only by RefreshBigSell, together with
    /// the cached end time below.
    /// </summary>
    private bool isShowingBigSell;
    private DateTime endShowingBigSellDate;

    public override void Init()
    {
        // The order matters: InitPanel hides NotificationGo, so the counter that may show it again
        // must come after it, and InitDatas needs the plane root and texts from m_panel.
        base.Init();
        m_panel = m_go.GetComponent<SlideToStartPanelCom>();

        InitTutorial();
        InitPanel();
        InitDatas();
        InitEvents();
        InitRewardADCounter();
    }

    /// <summary>
    /// Reached only when no guide is shown. If signup is possible, the offline counter waits until
    /// SignupPanel closes; otherwise it is added at once.
    /// </summary>
    private void InitSignup()
    {
        if (PlayerStatic.CanSignup())
        {
            var panel = Mgr.uiMgr.Add<SignupPanel>();
            panel.onCloseCallback = AddOfflineRewardCounter;
        }
        else
        {
            AddOfflineRewardCounter();
        }
    }

    private void AddOfflineRewardCounter()
    {
        // The scene lookup keeps to a single counter object when this panel is opened more than
        // once.
        if (GameObject.FindObjectOfType<OffLineTimeCounterCom>() == null)
        {
            GameObject go = new GameObject("OffLine Counter");
            go.AddComponent<OffLineTimeCounterCom>();
        }
    }

    private void InitTutorial()
    {
        // While the saved flag is true, a guide points at the ad shop button. The flag is then
        // cleared, so every later Init takes the signup path.
        var hasTuto = SaveStatic.GetFirstOpenShop();

        if (hasTuto)
        {
            var panel = Mgr.uiMgr.Add<GuidePanel>();
            GameObject target = panel.MakeButton(m_panel.ADShopBtn.gameObject, Mgr.localizationMgr.GetStr("GuideTxt2"), OnClickADShop);
            // Sets the badge text on the child named ADShopNotificationTxt inside the guide's
            // button so it reads 1.
            target.IterateGameObject(g =>
            {
                if (g.name.Equals("ADShopNotificationTxt"))
                {
                    g.GetComponent<Text>().text = "1";
                }
            });

            SaveStatic.SetFirstOpenShop(false);
        }
        else
        {
            InitSignup();
        }
    }

    private void InitPanel()
    {
        // The notification badge and the three settings buttons start hidden; RefreshConfig still
        // sets their on/off images so they are correct when OnClickConfig shows them.
        m_panel.NotificationGo.SetActive(false);
        m_panel.VibrateBtn.gameObject.SetActive(false);
        m_panel.SoundBtn.gameObject.SetActive(false);
        m_panel.BGMBtn.gameObject.SetActive(false);
        RefreshConfig();

        bool isVIP = SaveStatic.IsVIP();
        m_panel.vipGo.SetActive(isVIP);
        // The big sale applies only to non-VIP players with billing available. The first time, a
        // six-hour window is saved; later opens reuse the saved end time, so the window does not
        // restart.
        if (!isVIP)
        {
            if (BillingManager.inst.IsAvailable())
            {
                if (!SaveStatic.IsBigSellStarted())
                {
                    EnableBigSell(6f);
                }

                RefreshBigSell();
            }
        }
    }

    private void RefreshBigSell()
    {
        // The button shows only while a sale has started, the current time is before its saved
        // end, and the player is not VIP.
        if (SaveStatic.IsBigSellStarted() && DateTime.Now < SaveStatic.GetBigSellEndTime()
            && !SaveStatic.IsVIP())
        {
            m_panel.BigSellBtn.gameObject.SetActive(true);
            isShowingBigSell = true;
            // Removing before adding keeps OnUpdate registered once, even though this method runs
            // on every open and from EnableBigSell.
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
            SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
            endShowingBigSellDate = SaveStatic.GetBigSellEndTime();
        }
        else
        {
            // This branch also runs when OnUpdate sees the time run out, so the countdown stops
            // hooking itself.
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
            isShowingBigSell = false;
            m_panel.BigSellBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Full redraw used after any change: chapter, coins, a rebuilt plane model, then the current
    /// tab again through SelectTab.
    /// </summary>
    private void InitDatas()
    {
        InitChp();
        InitCoin();
        InitLevels();
        InitPlaneModel(false);

        SelectTab(currentAttribute);
    }

    private void InitChp()
    {
        // The saved chapter id is zero-based. For id 4 the texts read 4, 5 and 6 for previous,
        // current and next; for id 0 the previous icon and image are hidden and next reads 2.
        var chpId = SaveStatic.GetCurrentChapterId();
        m_panel.CurChapterIdTxt.text = (chpId + 1).ToString();
        if (chpId != 0)
        {
            m_panel.PrevChapterIdTxt.text = (chpId).ToString();
        }
        else
        {
            m_panel.PrevChapterIconImg.gameObject.SetActive(false);
            m_panel.PreImg.gameObject.SetActive(false);
        }
        m_panel.NextChapterIdTxt.text = (chpId + 2).ToString();

        m_panel.HighScoreTxt.text = StringUtils.GetNumStr( SaveStatic.GetHighestScore());
    }

    private void InitCoin()
    {
        long coin = SaveStatic.GetCoin();
        m_panel.CoinNumLbTxt.text =  StringUtils.GetNumStr(coin);
    }

    private void InitLevels()
    {
        PlayerInfo saveInfo = Mgr.saveMgr.Load<PlayerInfo>();

        int spdLv = saveInfo.bulletPerSecLv;
        int damLv = saveInfo.bulletAtkLv;
        int skiLv = saveInfo.skillLv;
        int gldLv = saveInfo.rewardLv;
    }

    /// <summary>
    /// Any earlier model is destroyed right away so two planes never sit under PlaneRoot together,
    /// then a fresh one is built for the saved plane id. needShowEff is passed on to SetColor.
    /// </summary>
    public void InitPlaneModel(bool needShowEff)
    {
        var curPlaneId = SaveStatic.GetCurrentPlaneId();

        if (planeCom != null)
        {
            GameObject.DestroyImmediate(planeCom.gameObject);
            planeCom = null;
        }

        planeFactory = new PlaneFactory();
        planeCom = planeFactory.GetPlaneComById(curPlaneId, m_panel.PlaneRoot.transform, Vector3.zero);
        planeCom.Show(m_panel.PlaneTarget);
        planeCom.SetColor(eColor.Red, needShowEff);
    }

    /// <summary>
    /// EvtDispatcher is a static dispatcher, so these listeners would keep calling into this panel
    /// after it closes unless RemoveEvents unhooks each one. A listener added here needs a matching
    /// removal there.
    /// </summary>
    private void InitEvents()
    {
        m_panel.ADShopBtn.onClick.AddListener(OnClickADShop);
        m_panel.AdUpgradeBtn.onClick.AddListener(OnClickADUpgrade);
        m_panel.NoADBtn.onClick.AddListener(OnClickNoAD);
        m_panel.BuyMoneyBtn.onClick.AddListener(OnBuyMoney);
        m_panel.CoinLevelUpBtn.onClick.AddListener(OnClickCoinLevelUp);
        m_panel.ConfigBtn.onClick.AddListener(OnClickConfig);
        m_panel.DamLevelUpBtn.onClick.AddListener(OnClickDamLevelUp);
        m_panel.EndlessModeBtn.onClick.AddListener(OnClickEndlessMode);
        m_panel.NormalModeBtn.onClick.AddListener(OnClickNormalMode);
        m_panel.SkillLevelUpBtn.onClick.AddListener(OnClickSkillLevelUp);
        m_panel.SoundBtn.onClick.AddListener(OnClickSound);
        m_panel.BGMBtn.onClick.AddListener(OnClickBGM);
        m_panel.SpdLevelUpBtn.onClick.AddListener(OnClickSpdLevelUp);
        m_panel.FreeUpgradeBtn.onClick.AddListener(OnClickFreeUpgrade);
        m_panel.UpgradeBtn.onClick.AddListener(OnClickUpgrade);
        m_panel.VibrateBtn.onClick.AddListener(OnClickVibrate);
        m_panel.BigSellBtn.onClick.AddListener(OnClickBigSell);

        EvtDispatcher.AddListener(Events.OnCoinChange, OnGoldChange);
        EvtDispatcher.AddListener(Events.OnFreeUpgradeTimeChange, OnFreeUpgradeTimeChange);
        EvtDispatcher.AddListener(Events.OnCurrentPlaneChange, OnCurrentPlaneChange);
        EvtDispatcher.AddListener(Events.OnUnLockedItemsChange, OnUnLockedItemsChange);
        EvtDispatcher.AddListener(Events.OnVIPChange, OnVIPChange);
    }

    /// <summary>
    /// Called each frame while hooked. Remaining time is end minus now; for example, 90 seconds
    /// left shows through GetTimeStrExact. Once it goes below zero, RefreshBigSell hides the button
    /// and unhooks this method.
    /// </summary>
    void OnUpdate()
    {
        if (isShowingBigSell)
        {
            float sec = (float)(endShowingBigSellDate - DateTime.Now).TotalSeconds;
            m_panel.BigSellEndTimeTxt.text = TimeUtils.GetTimeStrExact(sec);
            if (sec < 0)
            {
                RefreshBigSell();
            }
        }
    }

    /// <summary>
    /// Saves the end time as the current TimeUtils time plus the given hours, then lets
    /// RefreshBigSell decide visibility and start the countdown.
    /// </summary>
    private void EnableBigSell(float hour)
    {
        m_panel.BigSellBtn.gameObject.SetActive(true);
        SaveStatic.SetBigSellEndTime(TimeUtils.GetDateTime().AddHours(hour));

        RefreshBigSell();
    }

    private void InitRewardADCounter()
    {
        // GetNewPlanes is called here and again on OnUnLockedItemsChange; results arrive through
        // OnNewPlaneChanges.
        adCounter = new RewardADCounter(OnNewPlaneChanges);
        adCounter.GetNewPlanes();
    }

    private void OnNewPlaneChanges(List<int> newPlanes)
    {
        // The badge shows only for a non-empty list, but the count text is always written, so an
        // empty list sets it to 0.
        m_panel.NotificationGo.SetActive(newPlanes.Count != 0);
        m_panel.ADShopNotificationTxt.text = newPlanes.Count.ToString();
    }

    /// <summary>
    /// Runs when a mode starts and again from Close.
    /// </summary>
    private void RemoveEvents()
    {
        m_panel.ADShopBtn.onClick.RemoveListener(OnClickADShop);
        m_panel.AdUpgradeBtn.onClick.RemoveListener(OnClickADUpgrade);
        m_panel.NoADBtn.onClick.RemoveListener(OnClickNoAD);
        m_panel.BuyMoneyBtn.onClick.RemoveListener(OnBuyMoney);
        m_panel.CoinLevelUpBtn.onClick.RemoveListener(OnClickCoinLevelUp);
        m_panel.ConfigBtn.onClick.RemoveListener(OnClickConfig);
        m_panel.DamLevelUpBtn.onClick.RemoveListener(OnClickDamLevelUp);
        m_panel.EndlessModeBtn.onClick.RemoveListener(OnClickEndlessMode);
        m_panel.NormalModeBtn.onClick.RemoveListener(OnClickNormalMode);
        m_panel.SkillLevelUpBtn.onClick.RemoveListener(OnClickSkillLevelUp);
        m_panel.SoundBtn.onClick.RemoveListener(OnClickSound);
        m_panel.BGMBtn.onClick.RemoveListener(OnClickBGM);
        m_panel.SpdLevelUpBtn.onClick.RemoveListener(OnClickSpdLevelUp);
        m_panel.UpgradeBtn.onClick.RemoveListener(OnClickUpgrade);
        m_panel.FreeUpgradeBtn.onClick.RemoveListener(OnClickFreeUpgrade);
        m_panel.VibrateBtn.onClick.RemoveListener(OnClickVibrate);
        m_panel.BigSellBtn.onClick.RemoveListener(OnClickBigSell);

        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);

        EvtDispatcher.RemoveListener(Events.OnCoinChange, OnGoldChange);
        EvtDispatcher.RemoveListener(Events.OnFreeUpgradeTimeChange, OnFreeUpgradeTimeChange);
        EvtDispatcher.RemoveListener(Events.OnCurrentPlaneChange, OnCurrentPlaneChange);
        EvtDispatcher.RemoveListener(Events.OnUnLockedItemsChange, OnUnLockedItemsChange);
        EvtDispatcher.RemoveListener(Events.OnVIPChange, OnVIPChange);
    }

    /// <summary>
    /// Coin and free-upgrade changes both affect prices and which upgrade button shows, so they
    /// redraw everything.
    /// </summary>
    private void OnGoldChange(object[] args)
    {
        InitDatas();
    }

    private void OnFreeUpgradeTimeChange(object[] args)
    {
        InitDatas();
    }

    private void OnVIPChange(object[] args)
    {
        // The first argument is cast to bool. Only true acts, showing the VIP mark and hiding the
        // sale button; false leaves the panel as it is.
        bool isVIP = (bool)args[0];
        if (isVIP)
        {
            m_panel.vipGo.SetActive(true);
            m_panel.BigSellBtn.gameObject.SetActive(false);
        }
    }

    private void OnCurrentPlaneChange(object[] args)
    {
        InitPlaneModel(false);
    }

    private void OnUnLockedItemsChange(object[] args)
    {
        adCounter.GetNewPlanes();
    }

    private void OnClickADShop()
    {
        Mgr.audioMgr.PlayClick();
        Mgr.uiMgr.Add<ADShopPanel>();
    }

    private void OnClickADUpgrade()
    {
        // With no reward ad ready the click does nothing. When the ad reports a reward, the
        // current tab's level goes up by one without spending coins, then the panel redraws.
        if (Mgr.adMgr.IsRADReady())
        {
            Mgr.adMgr.ShowRAD((rewarded) =>
            {
                if (rewarded)
                {
                    Mgr.audioMgr.PlayClick();
                    switch (currentAttribute)
                    {
                        case ePanelAttribute.Speed:
                            SaveStatic.SetBulletPerSecLv(SaveStatic.GetBulletPerSecLv() + 1);
                            break;
                        case ePanelAttribute.Damage:
                            SaveStatic.SetBulletAtkLv(SaveStatic.GetBulletAtkLv() + 1);
                            break;
                        case ePanelAttribute.Skill:
                            SaveStatic.SetSkillLv(SaveStatic.GetSkillLv() + 1);
                            break;
                        case ePanelAttribute.Reward:
                            SaveStatic.SetRewardLv(SaveStatic.GetRewardLv() + 1);
                            break;
                        default:
                            break;
                    }

                    InitDatas();
                }
            }, "ADUpgradeVideo");
        }
    }

    private void OnClickNoAD()
    {
        Mgr.audioMgr.PlayClick();
        // On a successful "noad" purchase the flag is saved, with an expiry 99 years from now.
        BillingManager.inst.BuyProduct("noad", (flag) =>
        {
            if (flag)
            {
                SaveStatic.SetNoAD(true);
                SaveStatic.SetNoADTime(DateTime.Now.AddYears(99));
            }
        });
    }

    private void SelectTab(ePanelAttribute tab)
    {
        // Saved before anything else so later upgrade clicks act on this tab. Levels and coins
        // come from a freshly loaded PlayerInfo.
        currentAttribute = tab;

        PlayerInfo saveInfo = Mgr.saveMgr.Load<PlayerInfo>();

        Color tabColor = Color.white;
        string infoTitle = string.Empty;
        string infoDetail = string.Empty;
        string upgradePrice = string.Empty;
        bool interactable = true;

        // All four tab backgrounds drop to half alpha; the selected tab's case below restores its
        // own to full white.
        m_panel.DamGoldBGImg.color = new Color(1f, 1f, 1f, 0.5f);
        m_panel.SpdGoldBGImg.color = new Color(1f, 1f, 1f, 0.5f);
        m_panel.CoinGoldBGImg.color = new Color(1f, 1f, 1f, 0.5f);
        m_panel.SkillGoldBGImg.color = new Color(1f, 1f, 1f, 0.5f);

        // Stays 1 if the tab matches none of the four cases, and is then used as the level for the
        // price check in ShowUpgradeBtn.
        int lv = 1;
        switch (tab)
        {
            case ePanelAttribute.Damage:
                lv = saveInfo.bulletAtkLv;
                m_panel.DamGoldBGImg.color = Color.white;
                tabColor = new Color(0.204f, 0.545f, 0.906f);
                infoTitle = Mgr.localizationMgr.GetStr("SlideToStartPanel_Fire");
                // The multiplier is shown as a whole percent; for example, 1.25 becomes "125%".
                infoDetail = (SaveStatic.GetBulletAtk() * 100f).ToString("0") + "%";
                upgradePrice = StringUtils.GetNumStr(SaveStatic.GetLevelUpCoin(saveInfo.bulletAtkLv));
                interactable = saveInfo.coin >= SaveStatic.GetLevelUpCoin(saveInfo.bulletAtkLv);
                break;
            case ePanelAttribute.Speed:
                lv = saveInfo.bulletPerSecLv;
                m_panel.SpdGoldBGImg.color = Color.white;
                tabColor = new Color(0.212f, 0.271f, 0.906f);
                infoTitle = Mgr.localizationMgr.GetStr("SlideToStartPanel_Spd");
                infoDetail = StringUtils.GetNumStr(SaveStatic.GetBulletPerSec());
                upgradePrice = StringUtils.GetNumStr(SaveStatic.GetLevelUpCoin(saveInfo.bulletPerSecLv));
                interactable = saveInfo.coin >= SaveStatic.GetLevelUpCoin(saveInfo.bulletPerSecLv);
                break;
            case ePanelAttribute.Reward:
                lv = saveInfo.rewardLv;
                m_panel.CoinGoldBGImg.color = Color.white;
                tabColor = new Color(1f, 0.235f, 0.475f);
                infoTitle = Mgr.localizationMgr.GetStr("SlideToStartPanel_Reward");
                infoDetail = (SaveStatic.GetReward() * 100f).ToString("0") + "%";
                upgradePrice = StringUtils.GetNumStr(SaveStatic.GetLevelUpCoin(saveInfo.rewardLv));
                interactable = saveInfo.coin >= SaveStatic.GetLevelUpCoin(saveInfo.rewardLv);
                break;
            case ePanelAttribute.Skill:
                lv = saveInfo.skillLv;
                m_panel.SkillGoldBGImg.color = Color.white;
                tabColor = new Color(0.859f, 0.702f, 0.204f);
                infoTitle = Mgr.localizationMgr.GetStr("SlideToStartPanel_Skill");
                // Shows skill relative to its starting value, where the 1f makes the division
                // floating point. With a start value of 10 and a current value of 15, the result
                // is (5 / 10 + 1) × 100, which is 150%.
                infoDetail = Mathf.RoundToInt(((SaveStatic.GetSkill() - Const.SKILL_INIT) * 1f / Const.SKILL_INIT + 1f) * 100f).ToString("0") + "%";
                upgradePrice = StringUtils.GetNumStr(SaveStatic.GetLevelUpCoin(saveInfo.skillLv));
                interactable = saveInfo.coin >= SaveStatic.GetLevelUpCoin(saveInfo.skillLv);
                break;
        }

        // ShowUpgradeBtn runs right after and resets UpgradeBtn.interactable itself, so this value
        // holds only until then.
        m_panel.UpgradeBtn.interactable = interactable;
        m_panel.InfoTitleTxt.text = infoTitle;
        m_panel.DetailTxt.text = infoDetail;
        m_panel.UpgradePriceLbTxt.text = upgradePrice;
        m_panel.ColorBGImg.color = tabColor;

        ShowUpgradeBtn(tab, lv);
    }

    /// <summary>
    /// Leaves exactly one of the three upgrade buttons visible. The free button wins while free
    /// upgrades remain. Otherwise the gold button shows; if the coins fall short and a reward ad is
    /// ready, the ad button replaces it, and if no ad is ready the gold button is disabled. For
    /// example, 80 coins against a price of 100 with an ad ready shows the ad button.
    /// </summary>
    private void ShowUpgradeBtn(ePanelAttribute tab, int lv)
    {
        m_panel.UpgradeBtn.gameObject.SetActive(false);
        m_panel.AdUpgradeBtn.gameObject.SetActive(false);
        m_panel.FreeUpgradeBtn.gameObject.SetActive(false);

        m_panel.UpgradeBtn.interactable = true;

        if (SaveStatic.GetFreeUpgradeTime() > 0)
        {
            m_panel.FreeUpgradeBtn.gameObject.SetActive(true);
            m_panel.UpgradeBtn.gameObject.SetActive(false);
            m_panel.AdUpgradeBtn.gameObject.SetActive(false);
        }
        else
        {
            m_panel.UpgradeBtn.gameObject.SetActive(true);

            var myGold = SaveStatic.GetCoin();
            var needGold = SaveStatic.GetLevelUpCoin(lv);
            bool buyByGold = myGold >= needGold;
            if (!buyByGold)
            {
                if (Mgr.adMgr.IsRADReady())
                {
                    m_panel.UpgradeBtn.gameObject.SetActive(false);
                    m_panel.AdUpgradeBtn.gameObject.SetActive(true);
                    m_panel.AdUpgradeBtn.interactable = true;
                }
                else
                {
                    m_panel.UpgradeBtn.interactable = false;
                }
            }
        }
    }

    private void OnClickFreeUpgrade()
    {
        Mgr.audioMgr.PlayClick();

        // The count is checked again so a stale click can't use up a free upgrade that is no
        // longer there. One is spent and the current tab's level rises by one.
        if (SaveStatic.GetFreeUpgradeTime() > 0)
        {
            SaveStatic.SetFreeUpgradeTime(SaveStatic.GetFreeUpgradeTime() - 1);
            switch (currentAttribute)
            {
                case ePanelAttribute.Speed:
                    SaveStatic.SetBulletPerSecLv(SaveStatic.GetBulletPerSecLv() + 1);
                    break;
                case ePanelAttribute.Damage:
                    SaveStatic.SetBulletAtkLv(SaveStatic.GetBulletAtkLv() + 1);
                    break;
                case ePanelAttribute.Skill:
                    SaveStatic.SetSkillLv(SaveStatic.GetSkillLv() + 1);
                    break;
                case ePanelAttribute.Reward:
                    SaveStatic.SetRewardLv(SaveStatic.GetRewardLv() + 1);
                    break;
            }

            InitDatas();
        }
    }

    private void OnClickUpgrade()
    {
        Mgr.audioMgr.PlayClick();

        // The affordability check uses a freshly loaded PlayerInfo. The Buy method then reports
        // whether the purchase happened, and only a true result redraws and may prompt for a
        // rating.
        PlayerInfo saveInfo = Mgr.saveMgr.Load<PlayerInfo>();

        bool bought = false;
        switch (currentAttribute)
        {
            case ePanelAttribute.Speed:
                if (saveInfo.coin >= SaveStatic.GetLevelUpCoin(saveInfo.bulletPerSecLv))
                {
                    bought = SaveStatic.BuySpdLevel(); 
                }
                break;
            case ePanelAttribute.Damage:
                if (saveInfo.coin >= SaveStatic.GetLevelUpCoin(saveInfo.bulletAtkLv))
                {
                    bought = SaveStatic.BuyDamLevel(); 
                }
                break;
            case ePanelAttribute.Skill:
                if (saveInfo.coin >= SaveStatic.GetLevelUpCoin(saveInfo.skillLv))
                {
                    bought = SaveStatic.BuySkillLevel(); 
                }
                break;
            case ePanelAttribute.Reward:
                if (saveInfo.coin >= SaveStatic.GetLevelUpCoin(saveInfo.rewardLv))
                {
                    bought = SaveStatic.BuyRewardLevel(); 
                }
                break;
        }

        if (bought)
        {
            InitDatas();
            CheckRateUs();
        }
    }

    private void CheckRateUs()
    {
        // The rating panel opens only if the player has not rated yet and the saved next prompt
        // time has passed.
        if (!PlayerStatic.HasRateUs() && PlayerStatic.GetNextRateUsTime() < DateTime.Now)
        {
            Mgr.uiMgr.Add<RateusPanel>();
        }
    }

    private void OnBuyMoney()
    {
        Mgr.audioMgr.PlayClick();
    }

    private void OnClickCoinLevelUp()
    {
        Mgr.audioMgr.PlayClick();
        SelectTab(ePanelAttribute.Reward);
    }

    private void OnClickConfig()
    {
        Mgr.audioMgr.PlayClick();

        // Each settings button flips between shown and hidden based on whether it is active in the
        // hierarchy now.
        m_panel.VibrateBtn.gameObject.SetActive(!m_panel.VibrateBtn.gameObject.activeInHierarchy);
        m_panel.SoundBtn.gameObject.SetActive(!m_panel.SoundBtn.gameObject.activeInHierarchy);
        m_panel.BGMBtn.gameObject.SetActive(!m_panel.BGMBtn.gameObject.activeInHierarchy);
        RefreshConfig();
    }

    private void RefreshConfig()
    {
        var isOn = SaveStatic.GetVibrate();
        m_panel.VibrateOffImg.gameObject.SetActive(!isOn);
        m_panel.VibrateOnImg.gameObject.SetActive(isOn);

        var soundIsOn = SaveStatic.GetSound();
        m_panel.SoundOffImg.gameObject.SetActive(!soundIsOn);
        m_panel.SoundOnImg.gameObject.SetActive(soundIsOn);

        var bgmIsOn = SaveStatic.GetBGM();
        m_panel.BGMOffImg.gameObject.SetActive(!bgmIsOn);
        m_panel.BGMOnImg.gameObject.SetActive(bgmIsOn);
    }

    private void OnClickDamLevelUp()
    {
        Mgr.audioMgr.PlayClick();
        SelectTab(ePanelAttribute.Damage);
    }

    private void OnClickEndlessMode()
    {
        Mgr.audioMgr.PlayClick();

        if (onClickEndlessStartCallback != null)
        {
            PlayAnimAndClosePanel(onClickEndlessStartCallback);
        }
    }

    private void OnClickNormalMode()
    {
        Mgr.audioMgr.PlayClick();

        if (onClickStartCallback != null)
        {
            PlayAnimAndClosePanel(onClickStartCallback);
        }
    }

    /// <summary>
    /// Listeners are removed first so buttons and events can't act on the panel while it animates.
    /// The top and bottom parts slide one screen height up and down over 0.8 s, the middle moves to
    /// y 2000, and the callback runs after 1 s, once the longest tween has finished.
    /// </summary>
    private void PlayAnimAndClosePanel(Action cb)
    {
        RemoveEvents();

        m_panel.upPart.transform.DOLocalMove(new Vector3(0, Screen.height), 0.8f);
        m_panel.middlePart.transform.DOLocalMoveY(2000, 0.6f);
        m_panel.bottomPart.transform.DOLocalMove(new Vector3(0, -Screen.height), 0.8f);

        SupportBehavior.inst.AddCbAfter(1f, cb);
    }

    private void OnClickSkillLevelUp()
    {
        Mgr.audioMgr.PlayClick();
        SelectTab(ePanelAttribute.Skill);
    }

    private void OnClickSpdLevelUp()
    {
        Mgr.audioMgr.PlayClick();
        SelectTab(ePanelAttribute.Speed);
    }

    private void OnClickSound()
    {
        Mgr.audioMgr.PlayClick();
        // The saved flag flips first, and the volume is then set from the new value: 0 when off, 1
        // when on.
        SaveStatic.SetSound(!SaveStatic.GetSound());

        if (!SaveStatic.GetSound())
        {
            Mgr.audioMgr.SetVol(0);
        }
        else
        {
            Mgr.audioMgr.SetVol(1);
        }
        RefreshConfig();
    }

    private void OnClickBGM()
    {
        Mgr.audioMgr.PlayClick();
        // Same pattern for background music: flip the saved flag, then set its volume to 0 or 1 to
        // match.
        SaveStatic.SetBGM(!SaveStatic.GetBGM());

        if (!SaveStatic.GetBGM())
        {
            Mgr.audioMgr.SetBGMVol(0);
        }
        else
        {
            Mgr.audioMgr.SetBGMVol(1);
        }
        RefreshConfig();
    }

    private void OnClickVibrate()
    {
        Mgr.audioMgr.PlayClick();
        SaveStatic.SetVibrate(!SaveStatic.GetVibrate());
        RefreshConfig();
    }

    private void OnClickBigSell()
    {
        Mgr.uiMgr.Add<BigSellPanel>();
    }

    public override void Close()
    {
        // Unhooks the countdown, stops the new-plane counter and drops every listener before the
        // base close, so none of them reach this panel afterward.
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        adCounter.Dispose();
        RemoveEvents();
        base.Close();
    }
}
