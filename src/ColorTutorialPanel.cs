/*
 * Overlay for the colour tutorial pages. Each ShowTutorial method hides every page, pauses the
 * game and shows one page together with the OtherStuff group that holds the continue button.
 * ShowHandTutorial shows the hand hint without pausing and without a continue button. Continue
 * resumes the game, then runs onClickCloseCb.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using PririTo;


public class ColorTutorialPanel : UIObject 
{
    //****************UI组件****************
    /// <summary>
    /// 面板GameObject
    /// </summary>
    public ColorTutorialPanelCom m_panel;
    public Action onClickCloseCb;

    /// <summary>界面刷新</summary>
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<ColorTutorialPanelCom>();
        m_panel.continueBtn.onClick.AddListener(OnClickContinue);
        // Init already drops the game time scale to 0, so the panel starts frozen before any page
        // is chosen.
        MonoSingleton<TimeScaleStatic>.inst.SetGameTimeScale(0);//改变世界timeScale

    }
    public void HideAll()
    {
        m_panel.tutorial1.SetActive(false);
        m_panel.tutorial2.SetActive(false);
        m_panel.tutorial3.SetActive(false);
        m_panel.otherStuffGo.SetActive(false);
        m_panel.handTutorialGo.SetActive(false);
    }
    public void OnClickContinue()
    {
        Mgr.audioMgr.PlayClick();
        TimeScaleStatic.ResumeGame();
        if (onClickCloseCb != null)
            onClickCloseCb();
       
    }
    public void ShowTutorial1()
    {
        HideAll();
        TimeScaleStatic.PauseGame();
        m_panel.otherStuffGo.SetActive(true);
        m_panel.tutorial1.SetActive(true);
    }
    public void ShowTutorial2()
    {
        HideAll();
        TimeScaleStatic.PauseGame();
        m_panel.otherStuffGo.SetActive(true);
        m_panel.tutorial2.SetActive(true);
    }
    public void ShowTutorial3()
    {
        HideAll();
        TimeScaleStatic.PauseGame();
        m_panel.otherStuffGo.SetActive(true);
        m_panel.tutorial3.SetActive(true);
    }
    public void ShowHandTutorial()
    {
        HideAll();
        m_panel.handTutorialGo.SetActive(true);
    }
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public override void Close()
    {
        m_panel.continueBtn.onClick.RemoveListener(OnClickContinue);
        // Resumes again on close, covering a panel that is closed without the continue button
        // being pressed.
        TimeScaleStatic.ResumeGame();
        base.Close();
    }
}
