using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算界面
/// </summary>
public class ChapterEndPanelCom : MonoBehaviour 
{

    //****************组件定义，和面板对应****************
    /// <summary>
    /// 胜利失败文字
    /// </summary>
    public Text TitleTxt;
    /// <summary>
    /// 继续按钮
    /// </summary>
    public Button PassBtn;
    /// <summary>
    /// 视频按钮
    /// </summary>
    public Button WatchVideoBtn;
    /// <summary>
    /// 继续按钮-数量
    /// </summary>
    public Text RewardNumTxt;
    /// <summary>
    /// 倍数奖励文字显示
    /// </summary>
    public RollNumCom RollNumLb;
    /// <summary>
    /// 视频按钮-数量
    /// </summary>
    public Text TextNumTxt;
    /// <summary>
    /// 视频按钮-boss
    /// </summary>
    public Image VideoImg;
    /// <summary>
    /// 顶部资源
    /// </summary>
    public Transform Up;
    /// <summary>
    /// 按钮和标题
    /// </summary>
    public Transform MiddleRoot;
    /// <summary>
    /// 胜利
    /// </summary>
    public Transform WinImg;
    /// <summary>
    /// 失败
    /// </summary>
    public Transform FailImg;

    //****************初始化****************
    /// <summary>
    /// 组件自动查询引用
    /// </summary>
    void Awake()
    {
        // These paths must match the prefab; the three nested MiddleRoot levels are the real
        // hierarchy, and any mismatch throws in Awake.
        TitleTxt = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/TitleTxt").GetComponent<Text>();
        PassBtn = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/PassBtn").GetComponent<Button>();
        WatchVideoBtn = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/WatchVideoBtn").GetComponent<Button>();
        RewardNumTxt = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/PassBtn/RewardNumTxt").GetComponent<Text>();
        // RollNumLb lives on the video button's Reward child, so hiding the video button also
        // hides the roll.
        RollNumLb = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/WatchVideoBtn/Reward").GetComponent<RollNumCom>();
        TextNumTxt = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/WatchVideoBtn/Reward/BGImg/TextShadow/TextNum").GetComponent<Text>();
        VideoImg = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/WatchVideoBtn/VideoImg").GetComponent<Image>();
        Up = transform.Find("Up");
        // This is the second-level MiddleRoot, not the innermost one that holds the buttons.
        MiddleRoot = transform.Find("MiddleRoot/MiddleRoot");
        WinImg = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/WinImg");
        FailImg = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/FailImg");

        
    }

}
