/*
 * Fires a single light wave. TriggerSkill plays the skill sound, creates the wave prefab at the
 * plane's spot under the plane's parent, and sends it along the plane's up direction at
 * SKILL_SPEED with the skill attack. The skill counts as firing until Update sees the wave leave
 * the screen. Update then destroys the wave and calls base.StopSkill so progress starts counting
 * again.
 */
using PririTo;
using System;
using UnityEngine;

public class NormalPlaneSkillCom : PlaneSkillCom
{
    public const float NORMAL_PLANE_SKILL_CD = 2f;
    public const float SKILL_SPEED = 900f;
    public NormalPlaneSkillLightWaveCom skillLightWave;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = NORMAL_PLANE_SKILL_CD;
    }

    public override int GetMaxShootTime()
    {
        return 15;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        Mgr.audioMgr.PlayTriggerSkill();

        //初始化光波
        GameObject go = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "normalPlaneSkill"));
        go.transform.SetParent(transform.parent);

        go.transform.localScale = Vector3.one;
        // The wave shares the plane's parent, so copying the local position puts it exactly where
        // the plane is.
        go.transform.localPosition = transform.localPosition;

        // Only one wave exists at a time; an older one is destroyed first.
        if (skillLightWave != null)
        {
            UnityEngine.Object.Destroy(skillLightWave.gameObject);
        }

        skillLightWave = go.GetMissingComponent<NormalPlaneSkillLightWaveCom>();
        skillLightWave.Init(transform.up, skillAtk, SKILL_SPEED);
    }

    private void Update()
    {
        //如果光波越出屏幕
        if (skillLightWave != null && GamePanel.IsOutOfScreen(skillLightWave.gameObject.transform.localPosition))
        {
            UnityEngine.Object.Destroy(skillLightWave.gameObject);
            skillLightWave = null;
            base.StopSkill();
        }
    }
}
