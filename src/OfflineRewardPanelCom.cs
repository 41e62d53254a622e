/*
 * Awake resolves the offline reward panel's buttons, amount text and reward image by path under
 * MiddleRoot; CollectBtn is the node named PassBtn.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineRewardPanelCom : MonoBehaviour
{	public Button CollectBtn;
	public Button WatchVideoBtn;
	public Text RewardNumTxt;
	public Transform RewardImage;
	void Awake()
	{
		CollectBtn = transform.Find("MiddleRoot/PassBtn").GetComponent<Button>();
		WatchVideoBtn = transform.Find("MiddleRoot/WatchVideoBtn").GetComponent<Button>();
		RewardNumTxt = transform.Find("MiddleRoot/Reward/RewardNumTxt").GetComponent<Text>();
		RewardImage = transform.Find("MiddleRoot/Reward/RewardImg");
	}
}
