/*
 * Skill that spawns a WhiteLittlePlaneCom helper on the bullet layer at the plane's position. The
 * helper flies along the plane's up direction and hunts the shared target list. The skill ends
 * when skillCD seconds of game time pass, or when the helper reports finishAhead after its
 * crashes. StopSkill then makes the helper explode and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WhitePlaneSkillCom : PlaneSkillCom
{
    float startTime;
    const float SKILL_DURATION = 5;

    GameObject whiteLittlePlanePrefab;

    WhiteLittlePlaneCom whiteLittlePlaneCom;
    GameObject whiteLittlePlaneObj;

    List<IHitable> targetList;
    bool stoped = true;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);

        skillCD = 5;

        whiteLittlePlanePrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "whiteLittlePlane");
    }

    public override int GetMaxShootTime()
    {
        return 60;
    }

    public override void SetTargetList(List<IHitable> t)
    {
        targetList = t;
    }

    protected override void TriggerSkill()
    {
        Mgr.audioMgr.PlayTriggerSkill();

        whiteLittlePlaneObj = Object.Instantiate(whiteLittlePlanePrefab);
        whiteLittlePlaneObj.transform.SetParent(GamePanel.GetBulletLayerTransform());
        whiteLittlePlaneObj.transform.localPosition = transform.localPosition;
        whiteLittlePlaneObj.transform.localScale = Vector3.one;
        whiteLittlePlaneObj.transform.localEulerAngles = Vector3.zero;
        whiteLittlePlaneCom = whiteLittlePlaneObj.GetMissingComponent<WhiteLittlePlaneCom>();
        // Spreads skillAtk over SKILL_DURATION seconds at the current plane's saved bullet rate,
        // with a minimum of 1. Example: skillAtk 500 at rate 10 gives 500 / (5 * 10) = 10.
        float atk = skillAtk / (SKILL_DURATION * SaveStatic.GetPlaneBulletPerSec(SaveStatic.GetCurrentPlaneId()));
        atk = Mathf.Max(1, atk);
        // The helper's weapon then fires 20 + 1 bullets per second.
        whiteLittlePlaneCom.Init(atk, 20);
        whiteLittlePlaneCom.finishAhead = StopSkill;
        // The helper's duration and this skill's stop timer both use skillCD rather than
        // SKILL_DURATION. With skillCD 5, a wave is launched about every 1.67 s of attacking.
        whiteLittlePlaneCom.duration = skillCD;
        whiteLittlePlaneCom.targets = targetList;
        whiteLittlePlaneCom.defaultDestination = transform.up;
        startTime = TimeScaleStatic.inst.GetGameTime();
        stoped = false;
    }

    void Update()
    {
        // Ends the skill once more than skillCD seconds of game time have passed since
        // TriggerSkill. stoped keeps this from firing again.
        if (!stoped && TimeScaleStatic.inst.GetGameTime() - startTime > skillCD)
        {
            stoped = true;
            StopSkill();
        }
    }

    public override void StopSkill()
    {
        // The base StopSkill always runs first. The helper part is skipped once its object is
        // gone.
        base.StopSkill();

        if (whiteLittlePlaneObj == null)
        {
            return;
        }
        whiteLittlePlaneObj.SetActive(false);
        // Explode only spawns a separate effect, so calling it on the now inactive helper still
        // places the explosion.
        whiteLittlePlaneCom.Explode();
        Destroy(whiteLittlePlaneObj);
    }

    void OnDestroy()
    {
        StopSkill();

        if (whiteLittlePlaneCom != null)
        {
            // Clearing the callback keeps a still-living helper from calling StopSkill on this
            // destroyed component.
            whiteLittlePlaneCom.finishAhead = null;
        }
        if (whiteLittlePlaneObj != null)
        {
            whiteLittlePlaneObj.SetActive(false);
            Destroy(whiteLittlePlaneObj);
        }
    }
}
