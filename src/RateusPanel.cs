/*
 * Rating prompt. Five star buttons each light up the stars up to their own and record a 1 to 5
 * choice. Rate with five stars opens the store page for this app; with no choice it shakes the
 * star row and stays open; with one to four it marks the player as rated, opens mail feedback and
 * closes. Later postpones the prompt by one hour.
 */
using System.Collections.Generic;
using PririTo;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class RateusPanel : UIObject
{
	public RateusPanelCom m_panel;
	/// <summary>
	/// -1 means no star chosen yet.
	/// </summary>
	int selectStar = -1;
	public override void Init()
	{
		base.Init();
		Mgr.analyMgr.ShowRate();
		m_panel = m_go.GetComponent<RateusPanelCom>();
        Mgr.audioMgr.PlayShowPanel();
		// Only the first five entries in stars get a handler.
		for (int i = 0; i < m_panel.stars.Count; i++)
		{
			if (i == 0)
				m_panel.stars[i].onClick.AddListener(OnClickStar1);
			else if (i == 1)
				m_panel.stars[i].onClick.AddListener(OnClickStar2);
			else if (i == 2)
				m_panel.stars[i].onClick.AddListener(OnClickStar3);
			else if (i == 3)
				m_panel.stars[i].onClick.AddListener(OnClickStar4);
			else if (i == 4)
				m_panel.stars[i].onClick.AddListener(OnClickStar5);
		}
		m_panel.rateBtn.onClick.AddListener(OnClickRate);
		m_panel.cancelBtn.onClick.AddListener(OnClickLater);
		Mgr.uiMgr.AddMask(this);
	}
	public void OnClickStar1()
	{
		LightUp(0);
		selectStar = 1;

	}
	public void OnClickStar2()
	{
		LightUp(1);
		selectStar = 2;
	}
	public void OnClickStar3()
	{
		LightUp(2);
		selectStar = 3;
	}
	public void OnClickStar4()
	{
		LightUp(3);
		selectStar = 4;
	}
	public void OnClickStar5()
	{
		LightUp(4);
		selectStar = 5;
	}
	void OnClickRate()
	{
		// The choice is sent to analytics before branching, including -1.
		Mgr.analyMgr.Rate(selectStar);
		if (selectStar == 5)
		{
			JumpToMarket();
		}
		else if (selectStar == -1)
		{
			m_panel.startRoot.DOPunchPosition(new Vector3(1.2f, 1.2f, 1.2f), 0.5f, 10);
		}
		else
		{
			PlayerStatic.SetHasRateUs(true);
			string mailToUriString = $"mailto:feedback@gamestudio.example";
			Application.OpenURL(mailToUriString);
			ClosePanel();
		}
	}
	void OnClickLater()
	{
		PlayerStatic.AddRateTimeAfterHour(1);
		ClosePanel();
	}
	void Wait(System.Action cb)
	{
		SupportBehavior.inst.AddCbAfter(1, cb, false);
	}
	void LightUp(int lastIndex)
	{
		for (int i = 0; i < m_panel.stars.Count; i++)
		{
			m_panel.stars[i].image.color = Color.gray;
			// Scale is reset to one so each punch starts from the rest size.
			m_panel.stars[i].transform.localScale = Vector3.one;
		}
		// Stars 0..lastIndex inclusive light up; all are reset to gray first.
		for (int i = 0; i <= lastIndex; i++)
		{
			m_panel.stars[i].image.color = Color.yellow;
			m_panel.stars[i].transform.DOPunchScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f, 10, 1);
		}
	}

	void JumpToMarket()
	{
		string strLink = "market://details?id=" + Application.identifier;
		Application.OpenURL(strLink);
		PlayerStatic.SetHasRateUs(true);
		ClosePanel();
	}
	void ClosePanel()
	{
		Mgr.uiMgr.Close<RateusPanel>();
	}
	public override void Close()
	{
		Mgr.uiMgr.CloseMask(this);

		base.Close();
	}
	
}

/// <summary>
/// Marks the class for XLua so Lua code can call it; its fields come from the editor, since no
/// Awake fills them.
/// </summary>
[LuaCallCSharp]
public class RateusPanelCom : MonoBehaviour
{
	public List<Button> stars;
	public Transform startRoot;
	public Button rateBtn;
	public Button cancelBtn;

}
