/*
 * Looks up the gameplay panel's layers, background and anchor by fixed child paths on wake, for
 * GamePanel to hand out.
 */
using UnityEngine;
using UnityEngine.UI;


public class GamePanelCom : MonoBehaviour {

    public Transform bulletLyr;
    public Transform objectLyr;
    public Transform effectLyr;
    public Transform eventLyr;
    public Transform rTAnchor;
    public Image bg;
    public Transform starBg;
    public ColorStationCom colorStation;

    void Awake() {
        // RightTop marks the top-right corner. GamePanel converts it into ObjectsLayer space to
        // get the half-extents used for off-screen tests and spawn points.
        rTAnchor = transform.Find("RightTop");
        bulletLyr = transform.Find("MiddleRoot/BulletLayer").GetComponent<Transform>();
        objectLyr = transform.Find("MiddleRoot/ObjectsLayer").GetComponent<Transform>();
        effectLyr = transform.Find("MiddleRoot/EffectLayer").GetComponent<Transform>();
        eventLyr = transform.Find("MiddleRoot/EventLayer").GetComponent<Transform>();
        colorStation = transform.Find("MiddleRoot/BuildingLayer/ColorStation").GetComponent<ColorStationCom>();
        bg = transform.transform.Find("Bg").GetComponent<Image>();
        starBg = transform.Find("Bg/StarBg");
    }
}
