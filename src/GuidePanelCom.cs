/*
 * Awake resolves the guide panel's child nodes by path. ClickItemBtn and ClickItemGo are the same
 * node, and the finger and guide text are its children, so they move with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuidePanelCom : MonoBehaviour {
	public Image MaskImg;
	public Button ClickItemBtn;
	public Image FingerImg;
	public GameObject ClickItemGo;
	public GameObject FingerGo;
	public Text GuideTxt;
	void Awake()
	{
		MaskImg = transform.Find("Mask").GetComponent<Image>();
		ClickItemBtn = transform.Find("Root/ClickItem").GetComponent<Button>();
		FingerImg = transform.Find("Root/ClickItem/Finger/FingerImg").GetComponent<Image>();
		ClickItemGo = transform.Find("Root/ClickItem").gameObject;
		FingerGo = transform.Find("Root/ClickItem/Finger").gameObject;
		GuideTxt = transform.Find("Root/ClickItem/GuideTxt").GetComponent<Text>();
	}
}
