/*
 * One day's cell in the sign-in grid. Init writes the localized day label and reward. It then
 * chooses the background: signed days get the already background and others the future one, unless
 * the cell is today and not yet signed. Finally it shows one of six coin icons, picked by reward
 * size and signed state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignItemCom : MonoBehaviour
{
	public GameObject alreadyBG;
	public GameObject todayBG;
	public GameObject futureBG;
	public GameObject smallCoinActive;
	public GameObject middleCoinActive;
	public GameObject bigCoinActive;
	public GameObject smallCoinUnactive;
	public GameObject middleCoinUnactive;
	public GameObject bigCoinUnactive;
	public Text coinNumTxt;
	public Text dayTxt;

	void SetAllBGInactive()
	{
		alreadyBG.SetActive(false);
		todayBG.SetActive(false);
		futureBG.SetActive(false);
	}
	public void Init(int dayNum, int reward, bool hasSigned, bool isToday)
	{
		// SetHasSigned sets the other two backgrounds, so this mainly clears todayBG left from an
		// earlier Init.
		SetAllBGInactive();
		// A two-digit day, so 3 shows as 03.
		dayTxt.text = Mgr.localizationMgr.GetStr("Day") + dayNum.ToString("00");
		coinNumTxt.text = reward.ToString();
		SetHasSigned(hasSigned);
		SetToday(isToday,hasSigned);
		SetIcon(reward, hasSigned);
	}
	void SetIcon(int reward, bool hasSigned)
	{
		smallCoinActive.SetActive(false);
		middleCoinActive.SetActive(false);
		bigCoinActive.SetActive(false);
		smallCoinUnactive.SetActive(false);
		middleCoinUnactive.SetActive(false);
		bigCoinUnactive.SetActive(false);
		// Under 1000 shows the small icon, 1000 to 1999 the middle one and 2000 or more the big
		// one, so 1200 is middle; signed days use the Unactive variant.
		if (reward < 1000)
		{
			(hasSigned?smallCoinUnactive: smallCoinActive).SetActive(true);
		}
		else if (reward < 2000)
		{
			(hasSigned ? middleCoinUnactive : middleCoinActive).SetActive(true);
		}
		else
		{
			(hasSigned ? bigCoinUnactive : bigCoinActive).SetActive(true);
		}
	}
	void SetHasSigned(bool hasSigned)
	{
		alreadyBG.SetActive(hasSigned);
		futureBG.SetActive(!hasSigned);
	}
	void SetToday(bool isToday,bool hasSign)
	{
		var isSignBtn = isToday && !hasSign;
		// Overrides SetHasSigned only for an unsigned today; otherwise that choice stands.
		if (isSignBtn)
		{
			todayBG.SetActive(true);
			alreadyBG.SetActive(false);
			futureBG.SetActive(false);
		}
	}
}
