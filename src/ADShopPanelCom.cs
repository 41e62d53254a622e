/*
 * Holds the shop screen's UI references and resolves them in Awake by fixed child paths,
 * overwriting anything assigned in the inspector. The Item child under the grid is the row
 * template that ADShopPanel clones.
 */
using UnityEngine.UI;
using UnityEngine;

public class ADShopPanelCom : MonoBehaviour
{
    public Image BGImg;
    public ScrollRect DrawRootSRct;
    public Image ViewPortImg;
    public LayoutGroup GridLygp;
    public Button backBtn,coinBtn,noADBtn,watchADBtn;
    public Text coinTxt;
    public ItemCom itemCom;
    public Transform gridTransform;
    /// <summary>
    /// Each path must match the prefab hierarchy; a missing child makes Find return null and the
    /// following GetComponent throw.
    /// </summary>
    private void Awake()
    {
        DrawRootSRct = transform.Find("Root/Middle/DrawRoot").GetComponent<ScrollRect>();
        ViewPortImg = transform.Find("Root/Middle/DrawRoot/ViewPort").GetComponent<Image>();
        GridLygp = transform.Find("Root/Middle/DrawRoot/ViewPort/Grid").GetComponent<LayoutGroup>();
        gridTransform = transform.Find("Root/Middle/DrawRoot/ViewPort/Grid").transform;
        itemCom = transform.Find("Root/Middle/DrawRoot/ViewPort/Grid/Item").GetComponent<ItemCom>();
        coinTxt = transform.Find("Up/BuyMoneyBtn/CoinNumLb").GetComponent<Text>();
        backBtn = transform.Find("Up/BackBtn").GetComponent<Button>();
        coinBtn = transform.Find("Up/BuyMoneyBtn").GetComponent<Button>();
        noADBtn = transform.Find("Root/Middle/DrawRoot/Bottom/NoADBtn").GetComponent<Button>();
        watchADBtn = transform.Find("Root/Middle/DrawRoot/Bottom/FreeBtn").GetComponent<Button>();
    }
}
