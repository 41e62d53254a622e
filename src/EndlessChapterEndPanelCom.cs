/*
 * Holds references to the endless-mode end panel's widgets, looked up by fixed child paths when
 * the object wakes. The panel has two alternative groups: one with a reward and a watch-video
 * button, and one with the highest score, the current score and its own pass button.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessChapterEndPanelCom : MonoBehaviour {

    public Image MiddleRootImg;
    public Text TitleTxt;
    public Button PassBtn;
    public Button WatchVideoBtn;
    public Text RewardNumTxt;
    public Image BGImg;
    public Text TextNumTxt;
    public RollNumCom RollNumLb;
    public GameObject CanGetCoinGroup;
    public GameObject CannotGetCoinGroup;
    public Text HighestScoreText;
    public Text ScoreText;
    public Button CannotGetCoinBtn;
    public Text CanGetCoinScoreText;

    /// <summary>
    /// Each lookup overwrites whatever was assigned in the Inspector. If a child is renamed or
    /// moved, Find returns null and the GetComponent call throws, so these paths must match the
    /// prefab hierarchy.
    /// </summary>
    void Awake() {
        MiddleRootImg = transform.Find("CanGetCoinGroup/MiddleRoot").GetComponent<Image>();
        TitleTxt = transform.Find("CanGetCoinGroup/MiddleRoot/TitleTxt").GetComponent<Text>();
        PassBtn = transform.Find("CanGetCoinGroup/MiddleRoot/PassBtn").GetComponent<Button>();
        WatchVideoBtn = transform.Find("CanGetCoinGroup/MiddleRoot/WatchVideoBtn").GetComponent<Button>();
        RewardNumTxt = transform.Find("CanGetCoinGroup/MiddleRoot/Reward/RewardNumTxt").GetComponent<Text>();
        BGImg = transform.Find("CanGetCoinGroup/MiddleRoot/WatchVideoBtn/Reward/BGImg").GetComponent<Image>();
        TextNumTxt = transform.Find("CanGetCoinGroup/MiddleRoot/WatchVideoBtn/Reward/BGImg/TextShadow/TextNum").GetComponent<Text>();
        // The roll-number component sits on the same Reward object whose children hold BGImg and
        // TextNumTxt.
        RollNumLb = transform.Find("CanGetCoinGroup/MiddleRoot/WatchVideoBtn/Reward").GetComponent<RollNumCom>();
        CanGetCoinGroup = transform.Find("CanGetCoinGroup").gameObject;
        CannotGetCoinGroup = transform.Find("CannotGetCoinGroup").gameObject;
        HighestScoreText = transform.Find("CannotGetCoinGroup/MiddleRoot/HighestScore/HighestScoreText").GetComponent<Text>();
        ScoreText = transform.Find("CannotGetCoinGroup/MiddleRoot/Score/ScoreText").GetComponent<Text>();
        CannotGetCoinBtn = transform.Find("CannotGetCoinGroup/MiddleRoot/PassBtn").GetComponent<Button>();
        CanGetCoinScoreText = transform.Find("CanGetCoinGroup/MiddleRoot/ScoreText/ScoreText").GetComponent<Text>();

    }

}
