/*
 * Launches one energy ball from the plane along its facing. The skill ends after six seconds of
 * game time, when the ball leaves the screen, or when the ball hits a boss through StopSkillAhead.
 * StopSkill stops the ball's sound, destroys the ball and then runs the base stop.
 */
using System;
using System.Linq;
using UnityEngine;

public class EnergyBallPlaneSkillCom : PlaneSkillCom
{
	private const float SKILL_DURATION = 6f;

	private float startTime;

	private GameObject energyBallPrefab;

	private GameObject energyBallObj;

	private EnergyBallCom energyBallCom;

	private bool stoped = true;

	public override void Init(PlaneEffectCom effCom)
	{
		base.Init(effCom);
		skillCD = SKILL_DURATION;
		energyBallPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "energyBall");
	}

	public override int GetMaxShootTime()
	{
		return 28;
	}

	protected override void TriggerSkill()
	{
		base.TriggerSkill();
		Mgr.audioMgr.PlayTriggerSkill();
		startTime = TimeScaleStatic.inst.GetGameTime();
		energyBallObj = UnityEngine.Object.Instantiate(energyBallPrefab);
		energyBallObj.transform.SetParent(GamePanel.GetBulletLayerTransform());
		energyBallObj.gameObject.Reset();
		energyBallObj.transform.localPosition = base.transform.localPosition;
		Mgr.audioMgr.PlayEnergyBall();
		energyBallCom = energyBallObj.GetComponent<EnergyBallCom>();
		energyBallCom.StopSkillAhead = StopSkill;
		// Ball damage is 1.1 times skill attack, at least 1, so skillAtk 20 gives 22.
		energyBallCom.Init(base.transform.up, Mathf.Max(1f, skillAtk * 1.1f));
		stoped = false;
	}

	private void Update()
	{
		if (!stoped && TimeScaleStatic.inst.GetGameTime() - startTime > skillCD)
		{
			stoped = true;
			StopSkill();
		}
		// Checked every frame, independently of the timer, so leaving the screen ends the skill
		// before six seconds pass.
		if (energyBallCom != null && GamePanel.IsOutOfScreen(energyBallObj.transform.localPosition))
		{
			StopSkill();
		}
	}

	public override void StopSkill()
	{
		// Guarded so StopSkill, which also runs from OnDestroy, skips the sound call when no audio
		// manager exists.
		if (Mgr.audioMgr != null)
		{
			Mgr.audioMgr.StopPlayEnergyBall();
		}
		if (energyBallObj != null)
		{
			energyBallObj.SetActive(false);
			UnityEngine.Object.Destroy(energyBallObj);
		}
		base.StopSkill();
	}

	private void OnDestroy()
	{
		StopSkill();
		if (SupportBehavior.inst != null)
		{
			SupportBehavior.inst.RemoveCb(StopSkill);
		}
	}
}
