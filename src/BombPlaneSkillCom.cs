/*
 * Throws three bombs per trigger, each toward a point 400 units ahead of the plane rotated by a
 * random angle, and explodes each bomb on arrival. TriggerSkill spawns the bombs on the bullet
 * layer and tracks them in bombList. Each bomb raises OnBombDead when it arrives, and
 * CreateExplode then spawns an explosion effect with a ChestExplodeCom and counts it. When three
 * explosions have been counted, Update queues StopSkill, which resets the count and destroys the
 * tracked bombs. OnDestroy stops the skill and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BombPlaneSkillCom : PlaneSkillCom
{
	private const float SKILL_DURATION = 5f;

	private const float SKILL_RANGE = 400f;

	private const int BOMB_COUNT = 3;

	private float startTime;

	private GameObject bombPrefab;

	private List<GameObject> bombList;

	private const string ENEMYBLAST_EFF_NAME = "chestBombExplode";

	private int haveCreatedExplodeNum;

	private Transform bombPos;

	private float preAngle;

	public override void Init(PlaneEffectCom effCom)
	{
		base.Init(effCom);
		AddListener();
		skillCD = SKILL_DURATION;
		bombPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "bomb");
		bombList = new List<GameObject>();
		// The BombPos child sits SKILL_RANGE units along the plane's local up, and GetArrivePos
		// rotates it around the plane to pick each target.
		bombPos = base.transform.Find("BombPos");
		bombPos.localPosition = Vector3.up * SKILL_RANGE;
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
	/// Only this skill's own bombs explode here and count towards the three needed.
	/// </summary>
	private void CreateExplode(object[] args)
	{
		BombCom bombCom = (BombCom)args[0];
		if (!bombList.Contains(bombCom.gameObject))
		{
			return;
		}
		GameObject explode = UnityEngine.Object.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, ENEMYBLAST_EFF_NAME));
		explode.transform.SetParent(bombCom.transform.parent);
		explode.transform.localScale = Vector3.one;
		explode.transform.localPosition = bombCom.transform.localPosition;
		Mgr.audioMgr.PlayChestBombExplode();
		ChestExplodeCom chestExplodeCom = explode.AddComponent<ChestExplodeCom>();
		// Explosion damage is a fifth of skill attack with a floor of 1, so skillAtk 50 gives 10.
		chestExplodeCom.atk = Mathf.Max(1f, skillAtk / 5f);
		chestExplodeCom.duration = 0.5f;
		haveCreatedExplodeNum++;
	}

	protected override void TriggerSkill()
	{
		base.TriggerSkill();
		Mgr.audioMgr.PlayTriggerSkill();
		startTime = TimeScaleStatic.inst.GetGameTime();
		for (int i = 0; i < BOMB_COUNT; i++)
		{
			GameObject bomb = UnityEngine.Object.Instantiate(bombPrefab);
			bomb.transform.SetParent(GamePanel.GetBulletLayerTransform());
			bomb.Reset();
			bomb.transform.localPosition = base.transform.localPosition;
			BombCom bombCom = bomb.AddComponent<BombCom>();
			Vector3 arrivePos = GetArrivePos();
			bomb.transform.up = (arrivePos - bomb.transform.localPosition).normalized;
			bombCom.StartMove(Mathf.Max(1f, skillAtk / 5f), arrivePos);
			bombList.Add(bomb);
		}
	}

	private Vector3 GetArrivePos()
	{
		// Undoes the previous rotation first, so the new angle is measured from straight ahead
		// instead of being added to the last one.
		bombPos.RotateAround(base.transform.position, Vector3.forward, 0f - preAngle);
		float angle = 0f;
		// Draws angles in -30..30 until one differs from the previous angle by at least 5 degrees:
		// after 10, a draw of 12 is rejected and 20 is kept.
		do
		{
			angle = UnityEngine.Random.Range(-30f, 30f);
		}
		while (Mathf.Abs(preAngle - angle) < 5f);
		preAngle = angle;
		bombPos.RotateAround(base.transform.position, Vector3.forward, preAngle);
		// Returns the rotated point in bullet-layer local space, which is the space the bombs move
		// in.
		return GamePanel.GetBulletLayerTransform().InverseTransformPoint(bombPos.position);
	}

	private void Update()
	{
		if (haveCreatedExplodeNum >= BOMB_COUNT)
		{
			SupportBehavior.inst.AddCbAfter(0.1f, StopSkill);
		}
	}

	public override void StopSkill()
	{
		base.StopSkill();
		haveCreatedExplodeNum = 0;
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
