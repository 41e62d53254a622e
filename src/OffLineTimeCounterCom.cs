/*
 * Records login and logout times across focus changes and app quit, and offers an offline reward
 * after at least one hour away. The object survives scene loads, so Awake clears game time only
 * once. Start records the first login. Each later regain of focus repeats that login step, gated
 * by AppStatic.isFocusedGame.
 */
using PririTo;
using System;
using UnityEngine;

public class OffLineTimeCounterCom : MonoBehaviour
{
    private void Awake()
    {
        PlayerStatic.ClearGameTime();
        DontDestroyOnLoad(gameObject);
    }
    private void Start()
    {
        LoginGame();
    }
    private void HandleOfflineReward()
    {
        PlayerInfo data = Mgr.saveMgr.Load<PlayerInfo>();
        // No offline reward is given before any chapter is reached, that is while the current
        // chapter id is 0.
        if (SaveStatic.GetCurrentChapterId() == 0)
        {
            return;
        }
        TimeSpan offlineTime = PlayerStatic.GetOfflineTime();
        // Example: 90 minutes away gives TotalHours 1.5, so the panel can show; 59 minutes gives
        // nothing.
        if (offlineTime.TotalHours >= 1)
        {
            OfflineRewardPanel panel = null;
            // The panel is added only if none is open and the slide-to-start panel is present, so
            // repeated focus gains never stack a second reward panel.
            if (Mgr.uiMgr.Get<OfflineRewardPanel>() == null && Mgr.uiMgr.Get<SlideToStartPanel>()!=null)
            {
                panel = Mgr.uiMgr.Add<OfflineRewardPanel>();
                panel.ShowReward(offlineTime);
            }
           
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        if(focus)
        {
            
          
            LoginGame();
        }
        else
        {
             
            // Losing focus counts as logging out, so the next focus gain measures offline time
            // from this moment.
            PlayerStatic.SaveLogoutTime();
         
        }
    }
   
 
    private void LoginGame()
    {
        if (!AppStatic.isFocusedGame)
        {
            PlayerStatic.SaveLoginTime();
            HandleOfflineReward();
        }
    }
    private void OnApplicationQuit()
    {
        PlayerStatic.SaveLogoutTime();
        gameObject.SetActive(false);
    }
}
