/*
 * Static access layer over the persisted player, record and setting data held by Mgr.saveMgr, plus
 * lookups into the config tables from Mgr.protoMgr. Most methods load the record fresh, change it,
 * save it and return. Nothing is cached between calls, so two calls always see each other's saves.
 * The progress setters raise an EvtDispatcher event after saving, usually with the previous and
 * new values. Purchase methods price upgrades with GetLevelUpCoin and planes with GetPlaneCoin,
 * then deduct coin. The stat getters combine the stored levels with Const values and per-plane
 * config.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;


public class SaveStatic
{
	/// <summary>
	/// Negative amounts clamp to 0: -5 stores 0 and the event carries (previous, 0). The event
	/// fires after the save, so listeners calling GetCoin see the new value.
	/// </summary>
	public static void SetCoin(long c)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		long coin = Math.Max(0, c);
		long coinPrev = playerInfo.coin;
		playerInfo.coin = coin;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnCoinChange, coinPrev, coin);
	}

	/// <summary>
	/// Levels clamp to at least 1, so 0 or a negative input stores 1. The other level setters below
	/// follow the same order: load, clamp, save, then notify.
	/// </summary>
	public static void SetBulletPerSecLv(int lv)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		int level = Mathf.Max(1, lv);
		int prev = playerInfo.bulletPerSecLv;
		playerInfo.bulletPerSecLv = level;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnBulletPerSecLvChange, prev, level);
	}

	public static void SetBulletAtkLv(int lv)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		int level = Mathf.Max(1, lv);
		int prev = playerInfo.bulletAtkLv;
		playerInfo.bulletAtkLv = level;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnBulletAtkLvChange, prev, level);
	}

	public static void SetRewardLv(int lv)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		int level = Mathf.Max(1, lv);
		int prev = playerInfo.rewardLv;
		playerInfo.rewardLv = level;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnRewardLvChange, prev, level);
	}

	public static void SetSkillLv(int lv)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		var level = Mathf.Max(1, lv);
		int prev = playerInfo.skillLv;
		playerInfo.skillLv = level;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnSkillLevelUp, prev, level);
	}

	/// <summary>
	/// The passed list itself is stored rather than a copy. The event receives the old and new list
	/// objects.
	/// </summary>
	public static void SetUnlockedPlanes(List<int> unlockeds)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();

		List<int> prev = playerInfo.unlockedPlanes;
		playerInfo.unlockedPlanes = unlockeds;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnUnLockedPlanesChange, prev, unlockeds);
	}

	public static void SetCurrentPlaneId(int id)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();

		int prev = playerInfo.currentPlaneId;
		playerInfo.currentPlaneId = id;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnCurrentPlaneChange, prev, id);
	}

	/// <summary>
	/// Chapter ids clamp to 0 or more. No upper bound is applied here, unlike PassChapter.
	/// </summary>
	public static void SetCurrentChapterId(int cid)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		int chapterId = Mathf.Max(0, cid);
		var prev = playerInfo.currentChapterId;
		playerInfo.currentChapterId = chapterId;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnCurrentChapterIdChange, prev, chapterId);
	}


	/// <summary>
	/// Clamps at 0 and overwrites the stored value; no comparison with the stored best is made
	/// here.
	/// </summary>
	public static void SetHighestScore(long score)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		long highest = Math.Max(0, score);
		long prev = playerInfo.highestScore;
		playerInfo.highestScore = highest;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnHighestScoreChange, prev, highest);
	}

	/// <summary>
	/// This counter lives in PlayerRecordInfo rather than PlayerInfo and clamps at 0.
	/// </summary>
	public static void SetRewardVideoWatchedNum(int watchedNum)
	{
		PlayerRecordInfo playerInfo = Mgr.saveMgr.Load<PlayerRecordInfo>();
		var num = Mathf.Max(0, watchedNum);
		var prev = playerInfo.rewardVideoWatchedNum;
		playerInfo.rewardVideoWatchedNum = num;
		Mgr.saveMgr.Save<PlayerRecordInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnRewardVideoWatchedNumChange, prev, num);
	}

	/// <summary>
	/// Both the old and the new list are fresh copies. The event arguments are therefore separate
	/// from the caller's list and from each other.
	/// </summary>
	public static void SetUnlockedItemsInShop(List<int> list)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		List<int> prev = new List<int>(playerInfo.unlockedItemsInShop);
		playerInfo.unlockedItemsInShop = new List<int>(list);
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnUnLockedItemsChange, prev, playerInfo.unlockedItemsInShop);
	}

	public static void SetFreeUpgradeTime(int t)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		var prevT = playerInfo.freeUpgradeTime;
		playerInfo.freeUpgradeTime = t;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnFreeUpgradeTimeChange, prevT,  playerInfo.freeUpgradeTime);
	}

	/// <summary>
	/// The previous value sent with the event falls back to the current time when no end time has
	/// been stored yet. The new time is stored as a string through TimeUtils.
	/// </summary>
	public static void SetNoADTime(DateTime t)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		var prevT = DateTime.Now;
		if (!String.IsNullOrEmpty(playerInfo.noADEndTime))
		{
			prevT = TimeUtils.GetDateTime(playerInfo.noADEndTime);
		}
		playerInfo.noADEndTime = TimeUtils.GetDateTimeStr(t);
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnFreeUpgradeTimeChange, prevT , t);
	}

	public static void SetNoAD(bool flag)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		var prevT = playerInfo.noAD;
		playerInfo.noAD = flag;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnNoADChange, prevT,  playerInfo.noAD);
	}

	/// <summary>
	/// The same follow-up runs whether flag is true or false: all planes and shop planes are
	/// unlocked, noAD is set, and the watched video count becomes 100. pdi is saved before these
	/// helpers run, because each one loads and saves the record itself; saving pdi afterwards would
	/// overwrite their changes with this older copy.
	/// </summary>
	public static void SetVIP(bool flag)
	{
		var pdi = Mgr.saveMgr.Load<PlayerInfo>();

		pdi.isVIP = flag;
		Mgr.saveMgr.Save<PlayerInfo>(pdi);
		EvtDispatcher.Trigger(Events.OnVIPChange, pdi.isVIP);
		UnlockAllPlane();
		UnlockAllShopPlane();
		SetNoAD(true);
		SetRewardVideoWatchedNum(100);
	}

	public static bool IsVIP()
	{
		var pdi = Mgr.saveMgr.Load<PlayerInfo>();
		return pdi.isVIP;
	}

	/// <summary>
	/// Also sets startBigSell, which nothing in this class resets. No event is raised.
	/// </summary>
	public static void SetBigSellEndTime(DateTime time)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		playerInfo.bigSellEndTime = TimeUtils.GetDateTimeStr(time);
		playerInfo.startBigSell = true;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
	}



	public static DateTime GetBigSellEndTime()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return TimeUtils.GetDateTime(playerInfo.bigSellEndTime);
	}

	public static bool IsBigSellStarted()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.startBigSell;
	}

	public static bool IsNoAD()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.noAD;
	}

	/// <summary>
	/// Stores the current time as a string in PlayerRecordInfo.
	/// </summary>
	public static void RecordOpenGame()
	{
		PlayerRecordInfo playerInfo = Mgr.saveMgr.Load<PlayerRecordInfo>();
		playerInfo.lastOpenGameDate = TimeUtils.GetDateTimeStr();
		Mgr.saveMgr.Save<PlayerRecordInfo>(playerInfo);
	}

	/// <summary>
	/// A negative amount subtracts, and SetCoin clamps the result: 10 coins plus -25 stores 0.
	/// </summary>
	public static void IncreaseCoin(long g)
	{
		var playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		SetCoin(playerInfo.coin + g);
	}

	/// <summary>
	/// The next chapter is c + 1 capped at maxC, so passing chapter 4 with maxC 4 keeps 4. The
	/// event carries only the new id, with no previous value.
	/// </summary>
	public static void PassChapter(int c,int maxC)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		playerInfo.currentChapterId =  Mathf.Min(c + 1, maxC);
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
		EvtDispatcher.Trigger(Events.OnCurrentChapterIdChange, playerInfo.currentChapterId);
	}

	/// <summary>
	/// The cost comes from the current level, so level 1 costs 6. On success, coin and level change
	/// in a single save and upgradeInChapter records the chapter. Only the level event is raised,
	/// with the new level alone. Returns false without saving when coin is short.
	/// </summary>
	public static bool BuySpdLevel()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		var cost= GetLevelUpCoin(playerInfo.bulletPerSecLv);
		if (cost <= playerInfo.coin)
		{
			playerInfo.coin -= cost;
			playerInfo.bulletPerSecLv++;
			playerInfo.upgradeInChapter = playerInfo.currentChapterId;
			Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
			EvtDispatcher.Trigger(Events.OnBulletPerSecLvChange, playerInfo.bulletPerSecLv);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same flow as BuySpdLevel, applied to the attack level.
	/// </summary>
	public static bool BuyDamLevel()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		var cost = GetLevelUpCoin(playerInfo.bulletAtkLv);
		if (cost <= playerInfo.coin)
		{
			playerInfo.coin -= cost;
			playerInfo.bulletAtkLv++;
			playerInfo.upgradeInChapter = playerInfo.currentChapterId;
			Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
			EvtDispatcher.Trigger(Events.OnBulletAtkLvChange, playerInfo.bulletAtkLv);
			return true;
		}
		return false;
	}
	

	/// <summary>
	/// Same flow as the speed purchase, but upgradeInChapter is left unchanged.
	/// </summary>
	public static bool BuyRewardLevel()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		var cost = GetLevelUpCoin(playerInfo.rewardLv);
		if (cost <= playerInfo.coin)
		{
			playerInfo.coin -= cost;
			playerInfo.rewardLv++;
			Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
			EvtDispatcher.Trigger(Events.OnRewardLvChange, playerInfo.rewardLv);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same flow as BuyRewardLevel, applied to the skill level.
	/// </summary>
	public static bool BuySkillLevel()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		var cost = GetLevelUpCoin(playerInfo.skillLv);
		if (cost <= playerInfo.coin)
		{
			playerInfo.coin -= cost;
			playerInfo.skillLv++;
			Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
			EvtDispatcher.Trigger(Events.OnSkillLevelUp, playerInfo.skillLv);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The price is read before the id is added, so it uses the plane count from before this
	/// purchase. The list is saved first; SetCoin then reloads that saved record, deducts the cost
	/// and raises OnCoinChange. The id is added even if it is already in the list.
	/// </summary>
	public static bool BuyPlane(int id)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		var cost = GetPlaneCoin(id);
		if (cost <= playerInfo.coin)
		{
			playerInfo.unlockedPlanes.Add(id);
			Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
			SetCoin(playerInfo.coin - cost);
			return true;
		}
		return false;
	}

	public static long GetCoin()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.coin;
	}

	public static int GetBulletPerSecLv()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.bulletPerSecLv;
	}

	public static int GetBulletAtkLv()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.bulletAtkLv;
	}
	

	public static int GetRewardLv()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.rewardLv;
	}

	public static int GetSkillLv()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.skillLv;
	}

	public static List<int> GetUnlockedPlanes()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.unlockedPlanes;
	}

	public static List<int> GetUnlockedItems()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.unlockedItemsInShop;
	}

	public static int GetFreeUpgradeTime()
	{
		var playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.freeUpgradeTime;
	}

	public static DateTime GetNoADTime()
	{
		var playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return TimeUtils.GetDateTime(playerInfo.noADEndTime);
	}

	public static int GetCurrentChapterId()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.currentChapterId;
	}

	public static int GetCurrentPlaneId()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.currentPlaneId;
	}

	public static long GetHighestScore()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.highestScore;
	}

	public static int GetRewardVideoWatchedNum()
	{
		PlayerRecordInfo playerInfo = Mgr.saveMgr.Load<PlayerRecordInfo>();
		return playerInfo.rewardVideoWatchedNum;
	}


	/// <summary>
	/// Settings are kept in SettingInfo and saved without raising any event, as are the sound and
	/// BGM setters below.
	/// </summary>
	public static void SetVibrate(bool flag)
	{
		SettingInfo playerInfo = Mgr.saveMgr.Load<SettingInfo>();
		playerInfo.vibrate = flag;
		Mgr.saveMgr.Save<SettingInfo>(playerInfo);
	}


	public static bool GetVibrate()
	{
		SettingInfo playerInfo = Mgr.saveMgr.Load<SettingInfo>();
		return playerInfo.vibrate;
	}

	public static void SetSound(bool flag)
	{
		SettingInfo playerInfo = Mgr.saveMgr.Load<SettingInfo>();
		playerInfo.sound = flag;
		Mgr.saveMgr.Save<SettingInfo>(playerInfo);
	}

	public static bool GetSound()
	{
		SettingInfo playerInfo = Mgr.saveMgr.Load<SettingInfo>();
		return playerInfo.sound;
	}

	public static void SetBGM(bool flag)
	{
		SettingInfo playerInfo = Mgr.saveMgr.Load<SettingInfo>();
		playerInfo.bgm = flag;
		Mgr.saveMgr.Save<SettingInfo>(playerInfo);
	}

	public static bool GetBGM()
	{
		SettingInfo playerInfo = Mgr.saveMgr.Load<SettingInfo>();
		return playerInfo.bgm;
	}

	/// <summary>
	/// Linear search over the config table. Returns Clone() of the first entry with a matching id,
	/// and throws if none matches.
	/// </summary>
	public static EnemyData GetEnemyDataById(int id)
	{
		var ds = Mgr.protoMgr.GetData();
		for (var i = 0; i < ds.m_EnemyData.Count; i++)
		{
			if (ds.m_EnemyData[i].Id == id)
			{
				return ds.m_EnemyData[i].Clone();
			}
		}

		throw new Exception("No Enemy Data Found!");
	}

	/// <summary>
	/// Same lookup as GetEnemyDataById, over the plane entries.
	/// </summary>
	public static PlaneData GetPlaneDataById(int id)
	{
		var ds = Mgr.protoMgr.GetData();
		for (var i = 0; i < ds.m_PlaneData.Count; i++)
		{
			if (ds.m_PlaneData[i].Id == id)
			{
				return ds.m_PlaneData[i].Clone();
			}
		}

		throw new Exception("No Plane Data Found!");
	}

	/// <summary>
	/// The price doubles with each plane already unlocked: Cost times 2 to that count. For example,
	/// 2 unlocked planes and Cost 100 give 4 * 100 = 400. Throws when the id is not in the plane
	/// table.
	/// </summary>
	public static int GetPlaneCoin(int id)
	{
		var ds = Mgr.protoMgr.GetData();
		var pdi = Mgr.saveMgr.Load<PlayerInfo>();
		var unlocked = pdi.unlockedPlanes.Count;
		var unlockCoef = Mathf.Pow(2, unlocked);
		for (var i = 0; i < ds.m_PlaneData.Count; i++)
		{
			if (ds.m_PlaneData[i].Id == id)
			{
				return Mathf.FloorToInt(unlockCoef) * ds.m_PlaneData[i].Cost;
			}
		}

		throw new Exception("no data found! id:" + id);
	}

	/// <summary>
	/// Integer division truncates: costs 6, 7, 6 and 6 sum to 25 and return 6.
	/// </summary>
	public static long GetAverLevelUpCoin()
	{
		var playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		var atk = GetLevelUpCoin(playerInfo.bulletAtkLv);
		var spd = GetLevelUpCoin(playerInfo.bulletPerSecLv);
		var skill = GetLevelUpCoin(playerInfo.skillLv);
		var reward = GetLevelUpCoin(playerInfo.rewardLv);
		return (atk + spd + skill + reward) / 4;
	}
	
	/// <summary>
	/// The cost is 5 * 1.15^level, rounded to the nearest whole number by Convert.ToInt64. Level 1
	/// gives 5.75 and returns 6; level 2 gives 6.61 and returns 7; level 10 gives 20.23 and returns
	/// 20.
	/// </summary>
	public static long GetLevelUpCoin(int level)
	{
		float baseCoin = 5;
		float x = baseCoin * Mathf.Pow(1.15f, level);
		return Convert.ToInt64(x);
	}
	
	/// <summary>
	/// Three quarters of the summed level-up costs of all four stats, rounded up. Costs summing to
	/// 25 give 18.75, returned as 19; the 1f keeps the division in floating point until CeilToInt.
	/// </summary>
	public static long GetOfflineCoin()
	{
		var cost = GetLevelUpCoin(GetBulletAtkLv()) +
		           GetLevelUpCoin(GetBulletPerSecLv())
		           + GetLevelUpCoin(GetSkillLv()) + GetLevelUpCoin(GetRewardLv());
		cost =  Mathf.CeilToInt(cost * 1f / 4 * 3);
		return cost;
	}


	/// <summary>
	/// Adds one bullet per second for each speed level on top of Const.BULLET_NUM_PER_SEC.
	/// </summary>
	public static int GetBulletPerSec()
	{
		return Const.BULLET_NUM_PER_SEC+GetBulletPerSecLv();
	}

	public static bool GetFirstDoubleReward()
	{
		var playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.firstDoubleReward;
	}

	public static void SetFirstDoubleReward(bool flag)
	{
		var playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		playerInfo.firstDoubleReward = flag;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
	}
	

	/// <summary>
	/// Adds the plane's SpdLv to the player-wide rate; throws through GetPlaneDataById for an
	/// unknown id.
	/// </summary>
	public static int GetPlaneBulletPerSec(int pid)
	{
		var plane = GetPlaneDataById(pid);
		return GetBulletPerSec() + plane.SpdLv;
	}

	/// <summary>
	/// Each attack level adds Const.BULLET_ATK_MULTIPLE to the base Const.BULLET_ATK_INIT.
	/// </summary>
	public static float GetBulletAtk()
	{
		return Const.BULLET_ATK_INIT + GetBulletAtkLv() * Const.BULLET_ATK_MULTIPLE;
	}

	/// <summary>
	/// The plane's AtkLv counts in hundredths, so AtkLv 50 adds 0.5. The 1f forces float division
	/// so small values are not truncated to 0.
	/// </summary>
	public static float GetPlaneBulletAtk(int pid)
	{
		var plane = GetPlaneDataById(pid);
		return GetBulletAtk() + plane.AtkLv * 1f / 100;
	}

	/// <summary>
	/// VIP doubles only the per-level increment. At reward level 1 the result is REWARD_INIT
	/// whether or not the player is VIP.
	/// </summary>
	public static float GetReward()
	{
		int vipCoef = 1;
		if (IsVIP())
		{
			vipCoef = 2;
		}
		return Const.REWARD_INIT + (GetRewardLv() - 1) * Const.REWARD_MULTIPLE * vipCoef;
	}

	/// <summary>
	/// At level 1 the multiplier term is 1, so the result is (12 + 1) * 1 * 3 = 39; higher levels
	/// grow both factors.
	/// </summary>
	public static float GetSkill()
	{
		var level = GetSkillLv();
		return (12 + level) * (1 + Const.SKILL_MULTIPLE * (level - 1))*3;
	}

	/// <summary>
	/// Replaces the unlocked plane list with every plane id from DicStatic, in that order, without
	/// raising events.
	/// </summary>
	public static void UnlockAllPlane()
	{
		var datas = DicStatic.GetAllPlaneDatas();
		List<int> planes = new List<int>();
		for (var i = 0; i < datas.Count; i++)
		{
			planes.Add(datas[i].Id);
		}

		var info = Mgr.saveMgr.Load<PlayerInfo>();
		info.unlockedPlanes = planes;
		Mgr.saveMgr.Save<PlayerInfo>(info);
	}

	/// <summary>
	/// Only plane entries of the shop are added. Items already unlocked are kept after them.
	/// </summary>
	public static void UnlockAllShopPlane()
	{
		var datas = DicStatic.GetAllShopDatas();
		List<int> planes = new List<int>();
		for (var i = 0; i < datas.Count; i++)
		{
			if ((eItemType)datas[i].ItemType == eItemType.Plane)
			{
				planes.Add(datas[i].Id);
			}
		}
		
		var info = Mgr.saveMgr.Load<PlayerInfo>();
		// The earlier unlocked items are kept after the shop planes. AddRange does not remove
		// duplicates, so an id that was already present appears twice.
		planes.AddRange( info.unlockedItemsInShop);	
		info.unlockedItemsInShop = planes;
		Mgr.saveMgr.Save<PlayerInfo>(info);
	}

	/// <summary>
	/// True while a timed no-ad period is still running or the permanent noAD flag is set.
	/// </summary>
	public static bool CantPlayIAD()
	{
		var noadTime = GetNoADTime();
		return noadTime > DateTime.Now || IsNoAD();
	}

	public static void SetFirstOpenShop(bool flag)
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		playerInfo.firstOpenShop = flag;
		Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
	}
	
	public static bool GetFirstOpenShop()
	{
		PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
		return playerInfo.firstOpenShop;
	}
}
