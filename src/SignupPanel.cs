/*
 * Daily sign-in panel. Init clones one SignItemCom per entry in signupRewards (16 days) into the
 * grid. RefreshDatas sets each cell from the saved day count and whether signing is allowed.
 * Collect pays today's reward once, and the video button pays double after a rewarded ad. A
 * successful sign-in schedules OnClickCancel to close the panel, and Close cancels that callback,
 * removes the mask and then invokes onCloseCallback.
 */
using System;
using System.Collections.Generic;
using PririTo;
using UnityEngine;
using UnityEngine.UI;

public class SignupPanel : UIObject
{
    public SignupPanelCom m_panel;
    int todayIndex;
    public Action onCloseCallback;
    int[] signupRewards = new int[] { 100, 200, 400, 600, 800, 1000, 1200, 1600, 2000, 2400, 2800, 3200, 3600, 4000, 4400, 4800 };
    List<SignItemCom> signs = new List<SignItemCom>();
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<SignupPanelCom>();
        InitEvents();
        InitDatas();
        Mgr.uiMgr.AddMask(this);
    }

    void InitEvents()
    {
        m_panel.CancelBtn.onClick.AddListener(OnClickCancel);
        m_panel.CollectBtn.onClick.AddListener(OnClickCollect);
        m_panel.DoubleBtn.onClick.AddListener(OnClickDouble);
    }

    void InitDatas()
    {
        //根据奖励列表实例化
        todayIndex = PlayerStatic.GetSignupDays();
        for (int i = 0; i < signupRewards.Length; i++)
        {
            // The template is itself a child of the grid, so clones join the same layout and are
            // activated explicitly.
            GameObject go = Instantiate(m_panel.signPrefab.gameObject, m_panel.GridLygp.transform);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            SignItemCom com = go.GetComponent<SignItemCom>();
            signs.Add(com);
        }
        RefreshDatas();
    }

    void RefreshDatas()
    {
        todayIndex = PlayerStatic.GetSignupDays();
        bool hasSignToday = PlayerStatic.CanSignup();
        for (int i = 0; i < signs.Count; i++)
        {
            // Cell i is day i + 1. With todayIndex 3 and signing allowed, days 1 to 3 show as
            // signed, day 4 as today and the rest as future.
            signs[i].Init(i + 1, signupRewards[i], i < todayIndex, i == todayIndex && hasSignToday);
        }

        if (!Mgr.adMgr.IsRADReady())
        {
            // Hidden when no ad is ready; nothing here shows it again.
            m_panel.DoubleBtn.gameObject.SetActive(false);
        }
    }

    void OnClickCancel()//取消
    {
        Mgr.uiMgr.Close<SignupPanel>();
    }



    void OnClickCollect()//领取签到奖励
    {
        DoSignup(1);
        RefreshDatas();
    }

    void OnClickDouble()//看视频双倍奖励
    {
        if (Mgr.adMgr.IsRADReady())
        {
            Mgr.adMgr.ShowRAD((rewarded) =>
            {
                if (rewarded)
                {
                    DoSignup(2);
                    RefreshDatas();
                }
            }, "SignupDoubleVideo");
        }
    }
    void DoSignup(int times)//1为正常领取，2为双倍 可扩展
    {
        // The CanSignup guard makes a repeated click pay nothing.
        if (PlayerStatic.CanSignup())
        {
            PlayerStatic.Signup();
            //加钱
            SaveStatic.IncreaseCoin(signupRewards[Mathf.Min(todayIndex, signupRewards.Length - 1)] * times);
            SupportBehavior.inst.AddCbAfter(1, OnClickCancel, true);
        }
    }

    public override void Close()
    {
        // Drops the delayed OnClickCancel so it cannot run after the panel has already closed.
        SupportBehavior.inst.RemoveCb(OnClickCancel);
        Mgr.uiMgr.CloseMask(this);
        base.Close();
        onCloseCallback?.Invoke();
    }
}
