using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱破裂掉落的奖励界面
/// </summary>
public class ChestRewardShowPanelCom : MonoBehaviour 
{

    //****************组件定义，和面板对应****************
    /// <summary>
    /// 背景
    /// </summary>
    public Image MiddleRootImg;
    /// <summary>
    /// 标题
    /// </summary>
    public Text TitleTxt;
    /// <summary>
    /// 观看视频获得按钮
    /// </summary>
    public Button WatchVideoBtn;
    /// <summary>
    /// 直接获得按钮
    /// </summary>
    public Button CollectBtn;
    /// <summary>
    /// 获得金币数量
    /// </summary>
    public Text RewardNumTxt;
    /// <summary>
    /// 时间显示图片
    /// </summary>
    public Image TimeImg;

    //宝箱不同获得的物体
    /// <summary>
    /// 金币类型的获得物体
    /// </summary>
    public GameObject RewardCoin;

    /// <summary>
    /// 具体的金币数量Text显示
    /// </summary>
    public Text RewardCoinText;

    /// <summary>
    /// 关卡提升类型的获得物体
    /// </summary>
    public GameObject RewardLevelUp;

    /// <summary>
    /// 有时长的免广告奖励
    /// </summary>
    public GameObject RewardNoAdWithTime;

    /// <summary>
    /// 具体的免广告时长Text显示
    /// </summary>
    public Text RewardNoAdWithTimeText;
    /// <summary>
    /// 无限时长的免广告奖励
    /// </summary>
    public GameObject RewardNoAdWithoutTime;

    //****************初始化****************
    /// <summary>
    /// 组件自动查询引用
    /// </summary>
    void Awake()
    {
        MiddleRootImg = transform.Find("MiddleRoot").GetComponent<Image>();
        TitleTxt = transform.Find("MiddleRoot/TitleTxt").GetComponent<Text>();
        WatchVideoBtn = transform.Find("MiddleRoot/WatchVideoBtn").GetComponent<Button>();
        // CollectBtn is the prefab child named PassBtn.
        CollectBtn = transform.Find("MiddleRoot/PassBtn").GetComponent<Button>();
        // RewardNumTxt and RewardCoinText point to the same Text component.
        RewardNumTxt = transform.Find("MiddleRoot/RewardCoin/RewardNumTxt").GetComponent<Text>();
        TimeImg = transform.Find("MiddleRoot/RewardNoAdWithTime/Time").GetComponent<Image>();

        // Each reward group starts however the prefab sets it; ShowChestReward only switches one
        // on and never switches any off.
        RewardCoin = transform.Find("MiddleRoot/RewardCoin").gameObject;
        RewardCoinText = transform.Find("MiddleRoot/RewardCoin/RewardNumTxt").GetComponent<Text>();

        RewardLevelUp = transform.Find("MiddleRoot/RewardLevelUp").gameObject;
       
        RewardNoAdWithTime = transform.Find("MiddleRoot/RewardNoAdWithTime").gameObject;
        RewardNoAdWithTimeText = transform.Find("MiddleRoot/RewardNoAdWithTime/Time/Text").GetComponent<Text>();
      
        RewardNoAdWithoutTime = transform.Find("MiddleRoot/RewardNoAdWithoutTime").gameObject;
        
    }


   
}
