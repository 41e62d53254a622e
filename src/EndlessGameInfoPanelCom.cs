/*
 * Looks up the endless info panel's widgets by fixed child paths on wake, for EndlessGameInfoPanel
 * to fill in. WarnningTxt lives inside endlessContainer, which that panel shows for a Reward
 * warning, and InfoArea is the whole TopRoot.
 */
using UnityEngine;
using UnityEngine.UI;


public class EndlessGameInfoPanelCom : MonoBehaviour {

    public Image BGImg;
    public UGUIEventTriggerCom TouchStartBtnImg;
    public Text WeightTxt;
    public Text CoinTxt;
    public Text NoticeTxt;
    public Text WarnningTxt;
    public GameObject buffUICom;
    public GameObject endlessContainer;
    public Text highestScoreTxt;
    public GameObject InfoArea;


    void Awake() {
        BGImg = transform.Find("TopRoot/BG").GetComponent<Image>();
        // This is a UGUIEventTriggerCom, so the info panel can hook separate pointer-down and
        // pointer-up callbacks to it.
        TouchStartBtnImg = transform.Find("BottomRoot/TouchStartBtn").GetComponent<UGUIEventTriggerCom>();
        WeightTxt = transform.Find("TopRoot/BG/WeightTxt").GetComponent<Text>();
        CoinTxt = transform.Find("TopRoot/CoinBG/CoinTxt").GetComponent<Text>();
        NoticeTxt = transform.Find("BottomRoot/TouchStartBtn/NoticeTxt").GetComponent<Text>();
        WarnningTxt = transform.Find("MiddleRoot/EndlessContainer/WarnningTxt").GetComponent<Text>();
        buffUICom = transform.Find("MiddleRoot/BuffUICom").gameObject;
        endlessContainer = transform.Find("MiddleRoot/EndlessContainer").gameObject;
        highestScoreTxt = transform.Find("TopRoot/HighestScore/HighestScoreText").GetComponent<Text>();
        InfoArea = transform.Find("TopRoot").gameObject;

    }

}
