/*
 * Skill that spawns one wheel object and, for SKILL_DURATION seconds of game time, keeps it on the
 * plane. Meanwhile it eases the wheel's left and right parts toward the plane's WheelLeftPos and
 * WheelRightPos markers. TriggerSkill creates the wheel and starts the timer; Update keeps the
 * wheel in place and ends the skill when the time is up. StopSkill deactivates and destroys the
 * wheel.
 */
using UnityEngine;
using DG.Tweening;

public class WheelPlaneSkillCom : PlaneSkillCom
{
    float startTime;
    const float SKILL_DURATION = 8;
    
    GameObject wheelPrefab;
    GameObject wheelObj;
    WheelCom wheelCom;
    Transform wheelLeftPos;
    Transform wheelRightPos;

    bool stoped = true;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);

        skillCD = 5;

        wheelPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "wheel");

        wheelLeftPos = transform.Find("WheelLeftPos");
        wheelRightPos = transform.Find("WheelRightPos");
    }

    public override int GetMaxShootTime()
    {
        return 20;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();

        startTime = TimeScaleStatic.inst.GetGameTime();
        
        wheelObj = Object.Instantiate(wheelPrefab);
        // The wheel shares the plane's parent. Copying the plane's world position each frame in
        // Update keeps the two together.
        wheelObj.transform.SetParent(transform.parent);
        wheelObj.Reset();
        wheelCom = wheelObj.GetComponent<WheelCom>();
        // Attack is half the skill attack spread over the duration, with a minimum of 1. Example:
        // skillAtk 160 gives 160 / 2 / 8 = 10.
        wheelCom.atk = Mathf.Max(1, skillAtk / 2f / SKILL_DURATION);
        stoped = false;
    }

    void Update()
    {
        if (!stoped)
        {
            // Stops on the first frame when more than 8 s of game time have passed since
            // TriggerSkill.
            if (TimeScaleStatic.inst.GetGameTime() - startTime > SKILL_DURATION)
            {
                stoped = true;
                StopSkill();
                return;
            }

            wheelCom.transform.position = transform.position;
            // Each part's parent moves 5% of the remaining x and y gap per frame and keeps its z
            // while easing. It snaps to the marker, z included, once within 0.05 units.
            if (Vector3.Distance(wheelLeftPos.position, wheelCom.wheelLeft.transform.parent.position) >= 0.05f)
            {
                Vector3 pos = wheelCom.wheelLeft.transform.parent.position;

                pos.x = Mathf.Lerp(wheelCom.wheelLeft.transform.parent.position.x, wheelLeftPos.position.x, 0.05f);
                pos.y = Mathf.Lerp(wheelCom.wheelLeft.transform.parent.position.y, wheelLeftPos.position.y, 0.05f);
                wheelCom.wheelLeft.transform.parent.position = pos;
            }
            else
            {
                wheelCom.wheelLeft.transform.parent.position = wheelLeftPos.position;
            }

            if (Vector3.Distance(wheelRightPos.position, wheelCom.wheelRight.transform.parent.position) >= 0.05f)
            {
                Vector3 pos = wheelCom.wheelRight.transform.parent.position;

                pos.x = Mathf.Lerp(wheelCom.wheelRight.transform.parent.position.x, wheelRightPos.position.x, 0.05f);
                pos.y = Mathf.Lerp(wheelCom.wheelRight.transform.parent.position.y, wheelRightPos.position.y, 0.05f);
                wheelCom.wheelRight.transform.parent.position = pos;
            }
            else
            {
                wheelCom.wheelRight.transform.parent.position = wheelRightPos.position;
            }
        }
    }

    public override void StopSkill()
    {
        // Only acts while a wheel exists and has not been destroyed, by Unity's null check. The
        // base StopSkill runs either way.
        if (wheelObj != null)
        {
            stoped = true;
            wheelObj.SetActive(false);
            Destroy(wheelObj);
        }

        base.StopSkill();
    }

    void OnDestroy()
    {
        // Removes any remaining wheel, then removes StopSkill from SupportBehavior's callbacks if
        // that instance still exists.
        StopSkill();
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(StopSkill);
        }
    }
}
