/*
 * Persistent player progress kept by SaveManager in its own file; InitDefault supplies the
 * first-run values written when no file exists.
 */
using System.Collections.Generic;
public class PlayerInfo : BaseSaveInfo
{
    public long coin;
    
    public int bulletPerSecLv;
    public int bulletAtkLv;
    public int rewardLv;
    public int skillLv;

    /// <summary>
    /// InitDefault unlocks plane 0 and selects plane 0, so at first run the selected id is in this
    /// list.
    /// </summary>
    public List<int> unlockedPlanes;
    public int currentPlaneId;

    public int currentChapterId;
    public long highestScore;
    public int upgradeInChapter=-1;

    public List<int> unlockedItemsInShop;
    public bool firstOpenShop;
    public bool firstDoubleReward;
    public bool firstRevive;

    public int freeUpgradeTime = 0;//已经领取的次数

    /// <summary>
    /// End times are strings from TimeUtils.GetDateTimeStr; InitDefault stamps both with the moment
    /// the record is created and leaves their flags off.
    /// </summary>
    public string noADEndTime;
    public bool noAD;

    public string bigSellEndTime;
    public bool startBigSell; 
    public bool isVIP;//是否购买过商品
    public override void InitDefault()
    {
        coin = 0;

        bulletPerSecLv = 1;
        bulletAtkLv = 1;
        rewardLv = 1;
        skillLv = 1;

        unlockedPlanes = new List<int>() {0};
        currentPlaneId = 0;

        currentChapterId = 0;
        highestScore = 0;
        upgradeInChapter = -1; 

        unlockedItemsInShop = new List<int>();
        firstOpenShop = true;
        firstDoubleReward = true;
        firstRevive = true;
        freeUpgradeTime = 0;

        noADEndTime = TimeUtils.GetDateTimeStr();
        noAD = false;

        bigSellEndTime = TimeUtils.GetDateTimeStr();
        startBigSell = false;
        isVIP = false;
        
    }
}
