using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特殊飞机购买界面
/// </summary>
public class BigSellPanelCom : MonoBehaviour 
{

    //****************组件定义，和面板对应****************
    /// <summary>
    /// 背景
    /// </summary>
    public Image BGImg;
    /// <summary>
    /// 标题
    /// </summary>
    public Text TitleTxt;
    /// <summary>
    /// 飞机贴图
    /// </summary>
    public Image PlaneImg;
    /// <summary>
    /// 购买按钮
    /// </summary>
    public Button BuyBtn;
    /// <summary>
    /// 取消按钮
    /// </summary>
    public Button CancelBtn;
    /// <summary>
    /// 类型图片
    /// </summary>
    public Image IconImg;
    /// <summary>
    /// 类型图片背景
    /// </summary>
    public Image BGIconImg;
    /// <summary>
    /// 购买按钮价格
    /// </summary>
    public Text PriceTxt;
    /// <summary>
    /// 购买按钮文字
    /// </summary>
    public Text BtnTxt;

    //****************初始化****************
    /// <summary>
    /// 组件自动查询引用
    /// </summary>
    void Awake()
    {
        // These paths must match the panel prefab hierarchy exactly; a renamed or moved child
        // makes Find return null and the GetComponent call throw here in Awake.
        BGImg = transform.Find("BG").GetComponent<Image>();
        TitleTxt = transform.Find("Middle/TitleTxt").GetComponent<Text>();
        PlaneImg = transform.Find("Middle/PlaneImg").GetComponent<Image>();
        BuyBtn = transform.Find("Middle/BuyBtn").GetComponent<Button>();
        CancelBtn = transform.Find("Top/CancelBtn").GetComponent<Button>();
        IconImg = transform.Find("Middle/Advantages/Advantage/IconImg").GetComponent<Image>();
        // The price icon, price text and label all sit under BuyBtn, so moving the button moves
        // them with it.
        BGIconImg = transform.Find("Middle/BuyBtn/BGIconImg").GetComponent<Image>();
        PriceTxt = transform.Find("Middle/BuyBtn/PriceTxt").GetComponent<Text>();
        BtnTxt = transform.Find("Middle/BuyBtn/BtnTxt").GetComponent<Text>();

        
    }
}
