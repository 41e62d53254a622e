/*
 * Finds the continue button and the tutorial page roots by fixed child paths in Awake, so renaming
 * a child in the prefab breaks the lookup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 颜色教程界面
/// </summary>
public class ColorTutorialPanelCom : MonoBehaviour 
{

    //****************组件定义，和面板对应****************
    /// <summary>
    /// 继续按钮
    /// </summary>
    public Button continueBtn;
    public GameObject tutorial1;
    public GameObject tutorial2;
    public GameObject tutorial3;
    public GameObject handTutorialGo;
    public GameObject otherStuffGo;

    //****************初始化****************
    /// <summary>
    /// 组件自动查询引用
    /// </summary>
    void Awake()
    {
        continueBtn = transform.Find("OtherStuff/OKBtn").GetComponent<Button>();
        // The continue button lives under OtherStuff, so hiding this object also hides the button.
        otherStuffGo = transform.Find("OtherStuff").gameObject;
        tutorial1 = transform.Find("Tutorial1").gameObject;
        tutorial2 = transform.Find("Tutorial2").gameObject;
        tutorial3 = transform.Find("Tutorial3").gameObject;
        handTutorialGo = transform.Find("HandTutorial").gameObject;

    }

}
