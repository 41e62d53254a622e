/*
 * Fires one bomb per trigger toward a random point ahead of the plane and turns it into a damaging
 * black hole when it arrives. TriggerSkill spawns the bomb on the bullet layer and records it in
 * bombList. The bomb raises OnBombDead on arrival, and CreateExplode, subscribed in Init, spawns
 * the effect with a ChestBlackHoleCom. Once a black hole has been created and its object is gone,
 * Update queues StopSkill, which clears the flag and destroys the tracked bombs. OnDestroy stops
 * the skill and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlackHolePlaneSkillCom : PlaneSkillCom
{
	private const float SKILL_DURATION = 5f;

	private const float SKILL_RANGE = 300f;

	private float startTime;

	private GameObject bombPrefab;

	private List<GameObject> bombList;

	private const string ENEMYBLAST_EFF_NAME = "blackHole";

	private bool canCreatedBlackHole;

	private GameObject explodeObj;

	public override void Init(PlaneEffectCom effCom)
	{
		base.Init(effCom);
		AddListener();
		skillCD = SKILL_DURATION;
		bombPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "bomb");
		bombList = new List<GameObject>();
	}

	public override int GetMaxShootTime()
	{
		return 28;
	}

	private void AddListener()
	{
		EvtDispatcher.AddListener(Events.OnBombDead, CreateExplode);
	}

	private void RemoveListener()
	{
		EvtDispatcher.RemoveListener(Events.OnBombDead, CreateExplode);
	}

	/// <summary>
	/// Runs for this skill's own bombs only, and keeps only the latest black hole in explodeObj.
	/// </summary>
	private void CreateExplode(object[] args)
	{
		BombCom bombCom = (BombCom)args[0];
		if (!bombList.Contains(bombCom.gameObject))
		{
			return;
		}
		explodeObj = UnityEngine.Object.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, ENEMYBLAST_EFF_NAME));
		explodeObj.transform.SetParent(bombCom.transform.parent);
		explodeObj.transform.localScale = Vector3.one * 0.6f;
		explodeObj.transform.localPosition = bombCom.transform.localPosition;
		ChestBlackHoleCom chestBlackHoleCom = explodeObj.AddComponent<ChestBlackHoleCom>();
		// Black-hole damage is 1.1/5 of skill attack with a floor of 1: skillAtk 50 gives 11, and
		// skillAtk 2 gives 1.
		chestBlackHoleCom.atk = Mathf.Max(1f, skillAtk * 1.1f / 5f);
		canCreatedBlackHole = true;
	}

	protected override void TriggerSkill()
	{
		base.TriggerSkill();
		Mgr.audioMgr.PlayTriggerSkill();
		startTime = TimeScaleStatic.inst.GetGameTime();
		GameObject bomb = UnityEngine.Object.Instantiate(bombPrefab);
		bomb.transform.SetParent(GamePanel.GetBulletLayerTransform());
		bomb.Reset();
		bomb.transform.localPosition = base.transform.localPosition;
		BombCom bombCom = bomb.AddComponent<BombCom>();
		Vector3 arrivePos = GetArrivePos();
		bomb.transform.up = (arrivePos - bomb.transform.localPosition).normalized;
		// Bomb attack is a fifth of skill attack, at least 1.
		bombCom.StartMove(Mathf.Max(1f, skillAtk / 5f), arrivePos);
		bombList.Add(bomb);
	}

	private Vector3 GetArrivePos()
	{
		// The target lies 300 to 450 units along the plane's facing, in the plane's parent-local
		// space.
		float distance = UnityEngine.Random.Range(300f, 450f);
		return base.transform.up * distance + base.transform.localPosition;
	}

	private void Update()
	{
		// After the black hole object has been destroyed, StopSkill is queued to run 0.1 s later;
		// the flag stays set until StopSkill clears it.
		if (canCreatedBlackHole && explodeObj == null)
		{
			SupportBehavior.inst.AddCbAfter(0.1f, StopSkill);
		}
	}

	public override void StopSkill()
	{
		base.StopSkill();
		canCreatedBlackHole = false;
		if (bombList.Count < 1)
		{
			return;
		}
		for (int i = 0; i < bombList.Count; i++)
		{
			UnityEngine.Object.Destroy(bombList[i].gameObject);
		}
		bombList.Clear();
	}

	private void OnDestroy()
	{
		StopSkill();
		RemoveListener();
		if (SupportBehavior.inst != null)
		{
			SupportBehavior.inst.RemoveCb(StopSkill);
		}
	}
}
