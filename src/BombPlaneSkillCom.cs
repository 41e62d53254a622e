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

	/// <summary>
	/// Expects a child named BombPos, placed 400 units ahead of the plane.
	/// </summary>
	public override void Init(PlaneEffectCom effCom)
	{
		base.Init(effCom);
		AddListener();
		skillCD = 5f;
		bombPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "bomb");
		bombList = new List<GameObject>();
		bombPos = base.transform.Find("BombPos");
		bombPos.localPosition = Vector3.up * 400f;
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
		GameObject obj = UnityEngine.Object.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, "chestBombExplode"));
		obj.transform.SetParent(bombCom.transform.parent);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = bombCom.transform.localPosition;
		Mgr.audioMgr.PlayChestBombExplode();
		ChestExplodeCom chestExplodeCom = obj.AddComponent<ChestExplodeCom>();
		// Each explosion deals skillAtk / 5, never below 1, for half a second.
		chestExplodeCom.atk = Mathf.Max(1f, skillAtk / 5f);
		chestExplodeCom.duration = 0.5f;
		haveCreatedExplodeNum++;
	}

	protected override void TriggerSkill()
	{
		base.TriggerSkill();
		Mgr.audioMgr.PlayTriggerSkill();
		startTime = TimeScaleStatic.inst.GetGameTime();
		// Launches three bombs from the plane, each with its own angle.
		for (int i = 0; i < 3; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(bombPrefab);
			gameObject.transform.SetParent(GamePanel.GetBulletLayerTransform());
			gameObject.gameObject.Reset();
			gameObject.transform.localPosition = base.transform.localPosition;
			BombCom bombCom = gameObject.AddComponent<BombCom>();
			Vector3 arrivePos = GetArrivePos();
			gameObject.transform.up = (arrivePos - gameObject.transform.localPosition).normalized;
			bombCom.StartMove(Mathf.Max(1f, skillAtk / 5f), arrivePos);
			bombList.Add(gameObject);
		}
	}

	/// <summary>
	/// Undoes the previous rotation, then turns BombPos by a new angle within ±30 degrees around
	/// the plane.
	/// </summary>
	private Vector3 GetArrivePos()
	{
		bombPos.RotateAround(base.transform.position, Vector3.forward, 0f - preAngle);
		float num = 0f;
		do
		{
			num = UnityEngine.Random.Range(-30f, 30f);
		}
		while (Mathf.Abs(preAngle - num) < 5f);
		preAngle = num;
		bombPos.RotateAround(base.transform.position, Vector3.forward, preAngle);
		// Converted to bullet-layer space, where the bombs move.
		Vector3 result = GamePanel.GetBulletLayerTransform().InverseTransformPoint(bombPos.position);
		return result;
	}

	private void Update()
	{
		// After three explosions a stop is queued each frame until StopSkill resets the counter.
		if (haveCreatedExplodeNum >= 3)
		{
			SupportBehavior.inst.AddCbAfter(0.1f, StopSkill);
		}
	}

	public override void StopSkill()
	{
		base.StopSkill();
		// Resets before the empty-list return so the counter is cleared either way.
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
