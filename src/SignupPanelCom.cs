/*
 * Awake finds the grid, the double, collect and cancel buttons, and the sign-item template by
 * child path; the template sits inside the same grid its clones are added to.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignupPanelCom : MonoBehaviour {
	public LayoutGroup GridLygp;
	public Button DoubleBtn;
	public Button CollectBtn;
	public Button CancelBtn;
	public SignItemCom signPrefab;
	void Awake()
	{
		GridLygp = transform.Find("Center/Grid").GetComponent<LayoutGroup>();
		DoubleBtn = transform.Find("Btns/BottomGrid/DoubleBtn").GetComponent<Button>();
		CollectBtn = transform.Find("Btns/BottomGrid/CollectBtn").GetComponent<Button>();
		CancelBtn = transform.Find("Btns/CancelBtn").GetComponent<Button>();
		signPrefab =transform.Find("Center/Grid/SignItem").GetComponent<SignItemCom>();
	}
}
