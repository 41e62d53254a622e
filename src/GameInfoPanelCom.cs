/*
 * Looks up the normal info panel's widgets by fixed child paths on wake. Every frame it eases the
 * shown coin count toward targetCoin, which GameInfoPanel sets. currentCoin holds what is
 * displayed, so the text changes only while the two values differ.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameInfoPanelCom : MonoBehaviour {

    public Text CoinTxt;
    public Transform CoinBg;
    public UGUIEventTriggerCom TouchTrigger;
    public Text NoticeTxt;
    /// <summary>
    /// targetCoin is written by GameInfoPanel.SetCoin. Both counts are longs, and the easing step
    /// uses integer division.
    /// </summary>
    public long targetCoin;
    public long currentCoin;
    public UGUIProgressBarCom progressBar;
    public GameObject buffUICom;
    public GameObject bossContainer;
    public GameObject rewardContainer;
    public GameObject InfoArea;
    public Text CurChapterIdTxt;
    public Text PrevChapterIdTxt;
    public Text NextChapterIdTxt;
    public Transform Progress;
    public Text ProgressText;
    public Transform RewardTime;
    public Text RewardTimeText;
    public GameObject slideFingerGo;

    void Awake() {
        CoinTxt = transform.Find("TopRoot/CoinBG/CoinTxt").GetComponent<Text>();
        // CoinBg is kept as a bare Transform because GameInfoPanel only scales it, for the shake
        // effect.
        CoinBg = transform.Find("TopRoot/CoinBG/CoinBG");
        TouchTrigger = transform.Find("BottomRoot/TouchStartBtn").GetComponent<UGUIEventTriggerCom>();
        NoticeTxt = transform.Find("BottomRoot/TouchStartBtn/NoticeTxt").GetComponent<Text>();
        // The boss warning uses the WarnningContainer child, while the reward warning has a
        // container of its own.
        bossContainer = transform.Find("MiddleRoot/WarnningContainer").gameObject;
        rewardContainer = transform.Find("MiddleRoot/RewardContainer").gameObject;
        progressBar = transform.Find("TopRoot/SingleProgressBar").GetComponent<UGUIProgressBarCom>();
        buffUICom = transform.Find("MiddleRoot/BuffUICom").gameObject;
        CurChapterIdTxt = transform.Find("TopRoot/ChapterInfo/CurChapterIcon/CurChapterIdTxt").GetComponent<Text>();
        PrevChapterIdTxt = transform.Find("TopRoot/ChapterInfo/PrevChapterIcon/PrevChapterIdTxt").GetComponent<Text>();
        NextChapterIdTxt = transform.Find("TopRoot/ChapterInfo/NextChapterIcon/NextChapterIdTxt").GetComponent<Text>();
        Progress = transform.Find("TopRoot/Progress");
        ProgressText = transform.Find("TopRoot/Progress/ProgressText").GetComponent<Text>();
        RewardTime = transform.Find("TopRoot/RewardTime");
        RewardTimeText = transform.Find("TopRoot/RewardTime/RewardTimeText").GetComponent<Text>();
        slideFingerGo = transform.Find("BottomRoot/TouchStartBtn/Image").gameObject;
        // InfoArea is the whole TopRoot, which GameInfoPanel.GetInfoArea returns.
        InfoArea = transform.Find("TopRoot").gameObject;
    }

    void Update() {
        RefreshCoinNum();
    }

    void RefreshCoinNum() {
        if (targetCoin != currentCoin) {
            // Closes a quarter of the gap per frame with a minimum of 1 toward the target, for
            // example 0 to 100 gives 25, 43, 57 and so on.
            currentCoin += (targetCoin - currentCoin) / 4 != 0 ? (targetCoin - currentCoin) / 4 : System.Math.Sign(targetCoin - currentCoin);
            // The text is rewritten only on frames where the count moved, so a settled counter
            // costs one comparison per frame.
            CoinTxt.text = PririTo.StringUtils.GetNumStr(currentCoin);
        }
    }

}
