/*
 * Shows a blade object that follows the plane for eight seconds of game time. TriggerSkill
 * instantiates the blade prefab under the plane's parent and gives its BladeCom a quarter of skill
 * attack, at least 1, plus the plane to follow, then clears stoped. Update compares elapsed game
 * time with skillCD and calls StopSkill once it is exceeded, which deactivates and destroys the
 * blade.
 */
using System;
using System.Linq;
using UnityEngine;

public class BladePlaneSkillCom : PlaneSkillCom
{
    private const float SKILL_DURATION = 8f;

    private float startTime;

    private GameObject bladePrefab;

    private BladeCom bladeCom;

    private GameObject blade;

    private bool stoped = true;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = SKILL_DURATION;
        bladePrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "blade");
    }

    public override int GetMaxShootTime()
    {
        return 28;
    }

    protected override void TriggerSkill()
    {
        Mgr.audioMgr.PlayTriggerSkill();
        blade = UnityEngine.Object.Instantiate(bladePrefab);
        // atk and plane go onto this instance, not the shared prefab, before BladeCom.Start copies atk.
        bladeCom = blade.GetComponentInChildren<BladeCom>();
        bladeCom.atk = Mathf.Max(1f, skillAtk / 4f);
        bladeCom.plane = base.transform;
        blade.transform.SetParent(base.transform.parent);
        // Local position, scale and rotation are reset under the plane's parent, and BladeCom then
        // keeps the blade's root on the plane every frame.
        blade.transform.localPosition = Vector3.zero;
        blade.transform.localScale = Vector3.one;
        blade.transform.localEulerAngles = Vector3.zero;
        startTime = TimeScaleStatic.inst.GetGameTime();
        stoped = false;
    }

    private void Update()
    {
        if (!stoped && TimeScaleStatic.inst.GetGameTime() - startTime > skillCD)
        {
            stoped = true;
            StopSkill();
        }
    }

    public override void StopSkill()
    {
        base.StopSkill();
        if (blade != null)
        {
            blade.SetActive(false);
            UnityEngine.Object.Destroy(blade);
        }
    }

    private void OnDestroy()
    {
        StopSkill();
    }
}
