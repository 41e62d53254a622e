/*
 * Makes the plane invincible for six seconds, buffs its colours, raises its main weapon attack and
 * shows a protection object. Update ends the skill on game time, and StopSkill restores the saved
 * bullet attack and destroys the protection object.
 */
using System;
using UnityEngine;

public class InvinciblePlaneSkillCom : PlaneSkillCom
{
	private const float SKILL_DURATION = 6f;

	private float startTime;

	public PlaneCom planeCom;

	private GameObject protectionPrefab;

	private GameObject protection;

	private bool stoped = true;

	public override void Init(PlaneEffectCom effCom)
	{
		base.Init(effCom);
		skillCD = SKILL_DURATION;
		planeCom = base.transform.GetComponentInChildren<PlaneCom>();
		protectionPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "protection");
	}

	public override int GetMaxShootTime()
	{
		return 60;
	}

	protected override void TriggerSkill()
	{
		Mgr.audioMgr.PlayTriggerSkill();
		startTime = TimeScaleStatic.inst.GetGameTime();
		stoped = false;
		planeCom.BuffInvincible(skillCD, true);
		planeCom.BuffAllColor(skillCD);
		// Adds the skill attack spread over the shots fired during the skill: skillAtk 60 at 5
		// shots per second over 6 s adds 60/30 = 2 to each bullet.
		planeCom.mainWeapon.SetAtk(SaveStatic.GetPlaneBulletAtk(SaveStatic.GetCurrentPlaneId()) + skillAtk / (SKILL_DURATION * SaveStatic.GetPlaneBulletPerSec(SaveStatic.GetCurrentPlaneId())));
		protection = UnityEngine.Object.Instantiate(protectionPrefab);
		protection.transform.parent = base.transform;
		protection.Reset();
	}

	private void Update()
	{
		if (!stoped && TimeScaleStatic.inst.GetGameTime() - startTime > SKILL_DURATION)
		{
			stoped = true;
			StopSkill();
		}
	}

	public override void StopSkill()
	{
		base.StopSkill();
		if (protection != null)
		{
			planeCom.mainWeapon.SetAtk(SaveStatic.GetPlaneBulletAtk(SaveStatic.GetCurrentPlaneId()));
			protection.SetActive(false);
			UnityEngine.Object.Destroy(protection);
		}
	}

	private void OnDestroy()
	{
		StopSkill();
	}
}
