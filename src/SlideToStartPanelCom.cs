/*
 * Caches references to the UI elements of a panel built from three top-level child nodes, Up,
 * Middle and Down, plus background and plane-display nodes. Awake finds each element by its
 * hierarchy path relative to this object and stores it in a public field, so the prefab's node
 * names and nesting must match these paths exactly. The fields are only filled once Awake has run,
 * so any code reading them has to do so afterwards. Most entries fetch a component on the found
 * node, while a few keep the node's GameObject itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Firebase.Analytics;
using Firebase;

public class SlideToStartPanelCom : MonoBehaviour
{
    /// <summary>
    /// Unity calls Awake once per instance when it first becomes active, before Start, so these
    /// assignments replace anything set on the public fields in the Inspector. If a path is renamed
    /// or moved in the prefab, transform.Find returns null and the chained GetComponent or
    /// gameObject access throws, which stops every lookup after it; if the node exists but lacks
    /// the requested component, GetComponent leaves the field null instead.
    /// </summary>
    void Awake()
    {
        // A path with slashes walks down nested children, so BGImg/BGStarImg2 finds BGStarImg2
        // directly under BGImg; a path without a slash such as BGImg only looks at immediate
        // children of this object.
        BGImg = transform.Find("BGImg").GetComponent<Image>();
        BGStarImg2 = transform.Find("BGImg/BGStarImg2").GetComponent<Image>();
        BGStarImg1 = transform.Find("BGImg/BGStarImg1").GetComponent<Image>();
        NormalModeBtn = transform.Find("Middle/NormalModeBtn").GetComponent<Button>();
        ADShopBtn = transform.Find("Up/ADShopBtn").GetComponent<Button>();
        NoADBtn = transform.Find("Up/NoADBtn").GetComponent<Button>();
        ConfigBtn = transform.Find("Up/ConfigBtn").GetComponent<Button>();
        BuyMoneyBtn = transform.Find("Up/BuyMoneyBtn").GetComponent<Button>();
        DamLevelUpBtn = transform.Find("Down/DamLevelUpBtn").GetComponent<Button>();
        SpdLevelUpBtn = transform.Find("Down/SpdLevelUpBtn").GetComponent<Button>();
        CoinLevelUpBtn = transform.Find("Down/CoinLevelUpBtn").GetComponent<Button>();
        SkillLevelUpBtn = transform.Find("Down/SkillLevelUpBtn").GetComponent<Button>();

        // FreeUpgradeBtn is found under Down/BuyInfos beside UpgradeBtn and AdUpgradeBtn, not
        // directly under Down like EndlessModeBtn, even though its field is declared next to
        // EndlessModeBtn.
        FreeUpgradeBtn = transform.Find("Down/BuyInfos/FreeUpgradeBtn").GetComponent<Button>();
        EndlessModeBtn = transform.Find("Down/EndlessModeBtn").GetComponent<Button>();
        TitleStarImg = transform.Find("Middle/Title/TitleStar").GetComponent<Image>();
        TitleIconImg = transform.Find("Middle/Title/TitleIcon").GetComponent<Image>();
        PrevChapterIconImg = transform.Find("Middle/ChapterInfo/PrevChapterIcon").GetComponent<Image>();
        CurChapterIconImg = transform.Find("Middle/ChapterInfo/CurChapterIcon").GetComponent<Image>();
        NextChapterIconImg = transform.Find("Middle/ChapterInfo/NextChapterIcon").GetComponent<Image>();
        GapImg = transform.Find("Middle/ChapterInfo/GapImg").GetComponent<Image>();
        PreImg = transform.Find("Middle/ChapterInfo/PreImg").GetComponent<Image>();
        BuyPlaneIconImg = transform.Find("Up/ADShopBtn/BuyPlaneIcon").GetComponent<Image>();
        // This field holds the node itself rather than a component; the same node also parents the
        // text later stored in ADShopNotificationTxt.
        NotificationGo = transform.Find("Up/ADShopBtn/NotificationGo").gameObject;
        ConfigIconImg = transform.Find("Up/ConfigBtn/ConfigIcon").GetComponent<Image>();
        CoinBGImg = transform.Find("Up/BuyMoneyBtn/CoinBGImg").GetComponent<Image>();
        CoinNumLbTxt = transform.Find("Up/BuyMoneyBtn/CoinNumLb").GetComponent<Text>();
        CoinImg = transform.Find("Up/BuyMoneyBtn/CoinImg").GetComponent<Image>();
        DamGoldBGImg = transform.Find("Down/DamLevelUpBtn/DamGoldBG").GetComponent<Image>();
        SpdGoldBGImg = transform.Find("Down/SpdLevelUpBtn/SpdGoldBG").GetComponent<Image>();
        CoinGoldBGImg = transform.Find("Down/CoinLevelUpBtn/CoinGoldBG").GetComponent<Image>();
        SkillGoldBGImg = transform.Find("Down/SkillLevelUpBtn/SkillGoldBG").GetComponent<Image>();
        ColorBGImg = transform.Find("Down/BuyInfos/ColorBG").GetComponent<Image>();
        UpgradeBtn = transform.Find("Down/BuyInfos/UpgradeBtn").GetComponent<Button>();
        AdUpgradeBtn = transform.Find("Down/BuyInfos/AdUpgradeBtn").GetComponent<Button>();
        InfoTitleTxt = transform.Find("Down/BuyInfos/InfoTitleTxt").GetComponent<Text>();
        DetailTxt = transform.Find("Down/BuyInfos/DetailTxt").GetComponent<Text>();
        HighScoreTitleTxt = transform.Find("Down/EndlessModeBtn/HighScoreTitleTxt").GetComponent<Text>();
        HighScoreTxt = transform.Find("Down/EndlessModeBtn/HighScoreTxt").GetComponent<Text>();
        PrevChapterIdTxt = transform.Find("Middle/ChapterInfo/PrevChapterIcon/PrevChapterIdTxt").GetComponent<Text>();
        CurChapterIdTxt = transform.Find("Middle/ChapterInfo/CurChapterIcon/CurChapterIdTxt").GetComponent<Text>();
        NextChapterIdTxt = transform.Find("Middle/ChapterInfo/NextChapterIcon/NextChapterIdTxt").GetComponent<Text>();
        ADShopNotificationTxt = transform.Find("Up/ADShopBtn/NotificationGo/ADShopNotificationTxt").GetComponent<Text>();
        // The sound, BGM and vibrate controls all sit under ConfigBtn/ConfigMenuGo, and each
        // control's on and off images are separate children looked up one by one.
        SoundBtn = transform.Find("Up/ConfigBtn/ConfigMenuGo/SoundBtn").GetComponent<Button>();
        BGMBtn = transform.Find("Up/ConfigBtn/ConfigMenuGo/BGMBtn").GetComponent<Button>();
        BGMOnImg = transform.Find("Up/ConfigBtn/ConfigMenuGo/BGMBtn/BGMOnImg").GetComponent<Image>();
        BGMOffImg = transform.Find("Up/ConfigBtn/ConfigMenuGo/BGMBtn/BGMOffImg").GetComponent<Image>();
        VibrateBtn = transform.Find("Up/ConfigBtn/ConfigMenuGo/VibrateBtn").GetComponent<Button>();
        UpgradeTxtImg = transform.Find("Down/BuyInfos/UpgradeBtn/UpgradeTxt").GetComponent<Image>();
        SoundOnImg = transform.Find("Up/ConfigBtn/ConfigMenuGo/SoundBtn/SoundOnImg").GetComponent<Image>();
        SoundOffImg = transform.Find("Up/ConfigBtn/ConfigMenuGo/SoundBtn/SoundOffImg").GetComponent<Image>();
        // Unlike its siblings VibrateOnImg and VibrateOffImg, the VibrateBGImg node is read as a
        // Button, so that node needs a Button component or this field stays null.
        VibrateBGImgBtn = transform.Find("Up/ConfigBtn/ConfigMenuGo/VibrateBtn/VibrateBGImg").GetComponent<Button>();
        VibrateOnImg = transform.Find("Up/ConfigBtn/ConfigMenuGo/VibrateBtn/VibrateOnImg").GetComponent<Image>();
        VibrateOffImg = transform.Find("Up/ConfigBtn/ConfigMenuGo/VibrateBtn/VibrateOffImg").GetComponent<Image>();
        // The price label is nested one level deeper than UpgradeTxtImg, inside the UpgradeTxt
        // node of UpgradeBtn.
        UpgradePriceLbTxt = transform.Find("Down/BuyInfos/UpgradeBtn/UpgradeTxt/UpgradePriceLbTxt").GetComponent<Text>();
        // The first PlaneRoot is a child of this object and the second is its own child with the
        // same name; the field keeps the inner one.
        PlaneRoot = transform.Find("PlaneRoot/PlaneRoot").gameObject;
        // PlaneTarget comes from a sibling of the inner PlaneRoot, fetched as a ShowPlaneTargetCom
        // component.
        PlaneTarget = transform.Find("PlaneRoot/PlaneTarget").GetComponent<ShowPlaneTargetCom>();

        BigSellBtn = transform.Find("Down/BigSellBtn").GetComponent<Button>();
        // The field is named for an end time, but the node it reads is BigSellLastTimeTxt.
        BigSellEndTimeTxt  = transform.Find("Down/BigSellBtn/BigSellLastTimeTxt").GetComponent<Text>();

        vipGo = transform.Find("Up/VipIcon").gameObject;

        // The three section roots are cached last; every Up/, Middle/ and Down/ lookup above
        // resolves beneath one of them.
        upPart = transform.Find("Up").gameObject;
        middlePart = transform.Find("Middle").gameObject;
        bottomPart = transform.Find("Down").gameObject;
    }

    #region UI属性
    //==========================================================
    //背景
    public Image BGImg;
    public Image BGStarImg2;
    public Image BGStarImg1;
    //==========================================================
    //按钮
    public Button NormalModeBtn;
    public Button ADShopBtn;
    public Button ConfigBtn;
    public Button NoADBtn;
    public Button BuyMoneyBtn; //购买金钱的按钮

    public Button DamLevelUpBtn;
    public Button SpdLevelUpBtn;
    public Button CoinLevelUpBtn;
    public Button SkillLevelUpBtn;

    public Button EndlessModeBtn;
    public Button FreeUpgradeBtn;

    //==========================================================
    //UI
    //title
    public Image TitleStarImg;
    public Image TitleIconImg;
    
    //章节ICON信息
    public Image PrevChapterIconImg;
    public Image CurChapterIconImg;
    public Image NextChapterIconImg;
    public Image GapImg;
    public Image PreImg;
    
    //广告商店
    public Image BuyPlaneIconImg;
    public GameObject NotificationGo;

    
    //配置
    public Image ConfigIconImg;

    //购买金钱
    public Image CoinBGImg;
    public Text CoinNumLbTxt;
    public Image CoinImg;

    //升级等级
    public Image DamGoldBGImg;
    public Image SpdGoldBGImg;
    public Image CoinGoldBGImg;
    public Image SkillGoldBGImg;

    //升级UI
    public Image ColorBGImg;
    public Button UpgradeBtn;
    public Button AdUpgradeBtn;
    public Text InfoTitleTxt;
    public Text DetailTxt;
    public Text HighScoreTitleTxt;
    public Text HighScoreTxt;

    //章节信息
    public Text PrevChapterIdTxt;
    public Text CurChapterIdTxt;
    public Text NextChapterIdTxt;

    //广告商店
    public Text ADShopNotificationTxt;

    //配置UI
    public Button SoundBtn;
    public Button VibrateBtn;
    public Button BGMBtn;

    /*
     upgrade
     */
    public Image UpgradeTxtImg;

    //声音配置
    public Image SoundOnImg;
    public Image SoundOffImg;
    //震动配置
    public Button VibrateBGImgBtn;
    public Image VibrateOnImg;
    public Image VibrateOffImg;
    public Image BGMOnImg;
    public Image BGMOffImg;
    //升级价格
    public Text UpgradePriceLbTxt;

    /*
     *飞机展示根节点 
     */
    public GameObject PlaneRoot;
    /*
     *飞机点击目标根节点
     */
    public ShowPlaneTargetCom PlaneTarget;

    //大促销按钮
    public Button BigSellBtn;
    public Text BigSellEndTimeTxt;

    //vip
    public GameObject vipGo;

    //The up panel
    public GameObject upPart;
    //The mid panel
    public GameObject middlePart;
    //the bottom part
    public GameObject bottomPart;
    #endregion
}
