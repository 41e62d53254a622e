/*
 * Looks up the revive panel's video button and its title, countdown label and border image by
 * fixed child paths on wake, for GameRebornPanel to update.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRebornPanelCom : MonoBehaviour {


    public Text TitleLbTxt;
    public Button VideoBtn;
    public Text VideoRebornLbTxt;
    public Image BorderImg;

    void Awake() {
        TitleLbTxt = transform.Find("VideoBtn/TitleLb").GetComponent<Text>();
        VideoBtn = transform.Find("VideoBtn").GetComponent<Button>();
        VideoRebornLbTxt = transform.Find("VideoBtn/VideoRebornLb").GetComponent<Text>();
        BorderImg = transform.Find("VideoBtn/BorderImg").GetComponent<Image>();
    }
}
