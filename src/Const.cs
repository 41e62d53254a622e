/*
 * Holds compile-time constants shared across the game: economy and formula coefficients, bullet
 * timing and speed, endless-chapter tuning, object tags, skill UI prefab names, ad unit ids and ad
 * event names, SDK keys, product ids, and app, UI and language settings. Because they are const,
 * each value is copied into the code that uses it at compile time and cannot be changed at run
 * time.
 */
using UnityEngine;
/// <summary>
/// Every member is a const, read as Const.NAME without an instance.
/// </summary>
public class Const
{
    //每个回合金币增加量
    public const int PLANE_GOLD_INCREASE_VALUE = 2;
    //子弹每秒发射次数
    public const int BULLET_NUM_PER_SEC = 12;
    //子弹攻击等级公式系数
    public const float BULLET_ATK_INIT = 0.9f;
    public const float BULLET_ATK_MULTIPLE = 0.1f;
    //金币购入等级公式系数
    public const float REWARD_INIT = 1f;
    public const float REWARD_MULTIPLE = 0.05f;
    //技能升级公式系数
    public const float SKILL_INIT = 39f;
    public const float SKILL_MULTIPLE = 0.1f;

    /// <summary>
    /// CHAPTERCOIN_INIT and CHAPTERCOIN_MULTIPLE follow the same INIT/MULTIPLE pairing as the
    /// coefficient pairs above.
    /// </summary>
    public const float CHAPTERCOIN_INIT = 5f;
    public const float CHAPTERCOIN_MULTIPLE = 1.15f;

    //子弹攻速
    public const int MAX_BULLET_SPEED_LV = 300;

    //无尽关卡敌人id偏移量
    public const int NC_ELITE_START_CHAPTER_ID = 15;
    public const float NC_ENEMY_COUNT = 1.2f;
    public const int NC_START_ENEMY_COUNT = 5;
    public const float NC_DIFF_PARAM = 0.3f;
    public const float NC_PER_ENEMY_HP_COST_SEC = 0.5f;
    public const int ENDLESS_CHAPTER_ID = -1;

    public const int ENEMY_HP_NORMAL_RATIO = 1;
    #region 时间参数
    public const float SHOOT_CD = 0.05f;
    #endregion
    #region 飞机参数
    #endregion

    #region 子弹参数
    public const float BULLET_SPEED = 2000f;
    #endregion

    #region 敌人参数
    #endregion
    #region 普通
    #endregion

    #region BOSSID

    #endregion

    #region 标签
    //玩家标签
    public const string PLANE_TAG = "Plane";
    //敌人机标签
    public const string ENEMY_TAG = "Enemy";
    //子弹标签
    public const string BULLET_TAG = "Bullet";
    #endregion

    #region 技能UI id预设名称
    //爆炸
    public const string SKILL_UI_EXPLODE = "skillUIExplode";
    //减速
    public const string SKILL_UI_SLOWDOWN = "skillUISlowDown";
    //攻势
    public const string SKILL_UI_FIREUP = "skillUIFireUp";
    //三色
    public const string SKILL_UI_ALLCOLOR = "skillUIAllColor";
    #endregion

                #region Ads
    //1
    public const string BANNER_AD1 = "YOUR_BANNER_AD_UNIT_ID";
    public const string REWARD_VIDEO_AD1 = "YOUR_REWARD_VIDEO_AD_UNIT_ID";
    public const string INTERSTITIAL_AD1 = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    public const string FREE_UPGRADE_EVT = "ADUpgradeVideo";
    public const string DOUBLE_CHAPTER_REWARD_EVT = "DoubleChapterRewardVideo";
    public const string ADSHOP_REWARD_EVT = "ADShopRewardVideo";
    public const string CHAPTER_REVIVE_EVT = "NormalReviveVideo";
    public const string ENDLESS_REVIVE_EVT = "EndlessReviveVideo";
    public const string DOUBLE_ADSHOP_REWARD_EVT = "DoubleADShopVideo";
    public const string ENDLESS_HIGHSCORE_DOUBLE_EVT = "EndlessDoubleVideo";
    #endregion

    #region SDK Ids
    public const string APPLOVIN_ID = "YOUR_APPLOVIN_SDK_KEY";

    public const string BUGLY_ID = "YOUR_BUGLY_APP_ID";
    
    public const string UMENG_ID = "YOUR_UMENG_APP_KEY";
    
    public const string ADJUST_ID = "YOUR_ADJUST_APP_TOKEN";
    #endregion

    public const string FACEBOOK_ID = "YOUR_FACEBOOK_APP_ID";

    #region 商品Id
    public const string PRODUCT_VIP_ID = "vip";
    public const string PRODUCT_NOAD_ID = "noad";
    #endregion

    #region 邮件反馈
    public const string EMAIL = "support@studio.example";
    #endregion

    #region 应用设置
    //游戏名，只是方便唯一标识，如果有兼容性问题，可以适当修改
    public const string APP_NAME = "com.zaldetix.diypurple";
    /// <summary>
    /// APP_WIDTH and APP_HEIGHT give a portrait 9:16 shape, 720 by 1280.
    /// </summary>
    public const int APP_WIDTH = 720;
    public const int APP_HEIGHT = 1280;
   
    public const string APP_SECRET = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
    #endregion

    #region UI设置

    public const eUIType UITYPE = eUIType.UGUI;

    public const eUIMatchType UIMATCH = eUIMatchType.Dock;
    #endregion
    /// <summary>
    /// The app language is fixed at compile time to eLanguage.EN.
    /// </summary>
    public const eLanguage APP_LANG = eLanguage.EN;

    public const int MAX_LOAD = 2;
}
