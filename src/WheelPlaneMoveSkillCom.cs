/*
 * Skill that, when triggered, spawns four wheels on the bullet layer at the plane's local
 * position. They are pointed up, down, left and right relative to the plane, and each moves toward
 * a marker child of the plane for SKILL_DURATION. Update watches the wheels and ends the skill
 * once every wheel reports stopSkill. StopSkill deactivates and destroys them and clears the list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WheelPlaneMoveSkillCom : PlaneSkillCom
{
    float startTime;
    const float SKILL_DURATION = 8;
    
    GameObject wheelPrefab;
    GameObject wheelObj;
    WheelCom wheelCom;
    Transform wheelMoveUpPos;
    Transform wheelMoveDownPos;
    Transform wheelMoveLeftPos;
    Transform wheelMoveRightPos;

    bool stoped = true;
    List<WheelCom> wheelList;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);

        skillCD = 5;
        wheelList = new List<WheelCom>();

        wheelPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "wheel");

        wheelMoveUpPos = transform.Find("WheelMoveUpPos");
        wheelMoveDownPos = transform.Find("WheelMoveDownPos");
        wheelMoveLeftPos = transform.Find("WheelMoveLeftPos");
        wheelMoveRightPos = transform.Find("WheelMoveRightPos");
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

        CreateWheel(wheelMoveUpPos.position, transform.up);
        CreateWheel(wheelMoveDownPos.position, -transform.up);
        CreateWheel(wheelMoveLeftPos.position, -transform.right);
        CreateWheel(wheelMoveRightPos.position, transform.right);
    }

    void CreateWheel(Vector3 pos, Vector3 direction)
    {
        wheelObj = Object.Instantiate(wheelPrefab);
        wheelObj.transform.SetParent(GamePanel.GetBulletLayerTransform());
        wheelObj.Reset();
        wheelObj.transform.localPosition = transform.localPosition;
        wheelObj.transform.up = direction;
        wheelCom = wheelObj.GetComponent<WheelCom>();
        // Each of the four wheels gets a quarter of the skill attack, with a minimum of 1.
        // Example: skillAtk 100 gives 25 per wheel, and skillAtk 2 gives 1.
        wheelCom.atk = Mathf.Max(1, skillAtk / 4f);
        stoped = false;
        // The target marker is converted into bullet-layer local space, the parent space the wheel
        // was moved into above.
        wheelCom.Init(GamePanel.GetBulletLayerTransform().InverseTransformPoint(pos), transform, SKILL_DURATION);
        wheelCom.StartMove();

        wheelList.Add(wheelCom);
    }

    public override void StopSkill()
    {
        stoped = true;
        for (int i = 0; i < wheelList.Count; i++)
        {
            if (wheelList[i].gameObject != null)
            {
                wheelList[i].gameObject.SetActive(false);
                Destroy(wheelList[i].gameObject);
            }
        }
        // Clearing the list means a second StopSkill finds nothing left to destroy.
        wheelList.Clear();

        base.StopSkill();
    }

    void Update()
    {
        // stoped keeps this from calling StopSkill again before the next trigger. An empty list
        // means there is nothing to wait for.
        if (!stoped && wheelList != null && wheelList.Count != 0)
        {
            for (int i = 0; i < wheelList.Count; i++)
            {
                // Any wheel still moving ends the check for this frame.
                if (!wheelList[i].stopSkill)
                {
                    return;
                }
            }

            StopSkill();
        }
    }

    void OnDestroy()
    {
        // Tears down any wheels still alive, then removes StopSkill from SupportBehavior's
        // callbacks if that instance still exists.
        StopSkill();
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(StopSkill);
        }
    }
}
