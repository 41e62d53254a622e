/*
 * Retinue skill. When triggered it spawns two RetinueCom escorts, one to the left and one to the
 * right of the plane. Each escort shares the plane's target list and fires 20 bullets per second.
 * Update stops the skill SKILL_DURATION (8 s) of game time after the last escort was created.
 * StopSkill destroys each escort's whole prefab instance, and OnDestroy does the same.
 */
using PririTo;
using System.Collections.Generic;
using UnityEngine;

public class RetinuePlaneSkillCom : PlaneSkillCom
{
    private const float SKILL_DURATION = 8f;
    float startTime;
    private List<RetinueCom> retinuePlaneList;
    private List<IHitable> targetList;
    private bool stoped = true;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = SKILL_DURATION;
        retinuePlaneList = new List<RetinueCom>();
    }

    public override void SetTargetList(List<IHitable> t)
    {
        targetList = t;
    }

    public override int GetMaxShootTime()
    {
        return 30;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        CreateRetinuePlane(Vector3.left);
        CreateRetinuePlane(Vector3.right);
    }

    private void CreateRetinuePlane(Vector3 createDirection)
    {
        Mgr.audioMgr.PlayTriggerSkill();
        GameObject go = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "retinue"));
        // RetinueCom goes on the inner child named retinue, so the prefab root becomes the pivot
        // the escort orbits.
        RetinueCom retinuePlane = go.transform.Find("retinue").gameObject.AddComponent<RetinueCom>();
        go.transform.SetParent(transform.parent);
        go.Reset();

        retinuePlane.plane = transform;
        retinuePlane.transform.localScale = Vector3.one;
        retinuePlane.transform.localPosition = Vector3.zero;
        // The list is shared by reference, so escorts see targets the plane adds or removes later.
        retinuePlane.targets = targetList;
        retinuePlane.createDirection = createDirection;
        // Spreads the skill attack over 20 bullets per second for 8 seconds: skillAtk 800 gives
        // 800 / 160 = 5 per bullet, and anything below 1 is raised to 1.
        float atk = skillAtk / (SKILL_DURATION * 20);
        atk = Mathf.Max(1, atk);
        retinuePlane.Init(atk, 20);
        // Set for each escort, so the 8 seconds count from the second one.
        startTime = TimeScaleStatic.inst.GetGameTime();
        stoped = false;
        retinuePlaneList.Add(retinuePlane);
    }

    void Update()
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
        if (retinuePlaneList.Count == 0)
            return;
        for (int i = 0; i < retinuePlaneList.Count; i++)
        {
            if (retinuePlaneList[i] != null)
            {
                // Destroys the parent, the prefab root, taking the escort with it; the slot is
                // nulled so later calls skip it.
                Destroy(retinuePlaneList[i].transform.parent.gameObject);
                retinuePlaneList[i] = null;
            }
        }
    }

    private void OnDestroy()
    {
        StopSkill();
    }
}
