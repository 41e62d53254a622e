/*
 * Thunder shooting skill. TriggerSkill builds a temporary child weapon that fires the bullet2
 * bullet in every color. While isFiringSkill is set, Update shoots it every 0.05 s of game time in
 * a random direction near the plane's up, for SKILL_DURATION (6 s). It then calls StopSkill, which
 * destroys the weapon and lets progress build again. DisposeGo also runs before each new weapon is
 * built and on destroy, so at most one weapon exists.
 */
using PririTo;
using UnityEngine;

public class ThunderPlaneShootSkillCom : PlaneSkillCom
{
    private const float THUNDER_PLANE_SKILL_CD = 4f;
    private const float SKILL_DURATION = 6f;
    private const float ANGLE_MAX = 30;
    private float startSkillTime, lastShotTime, angle;
    private GameObject skillWeapon;
    private PlaneWeaponCom skillWeaponCom;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = THUNDER_PLANE_SKILL_CD;
    }

    public override int GetMaxShootTime()
    {
        return 28;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        Mgr.audioMgr.PlayTriggerSkill();
        // Both timers start now, so the first shot waits 0.05 s and the 6-second window begins.
        lastShotTime = TimeScaleStatic.inst.GetGameTime();
        startSkillTime = TimeScaleStatic.inst.GetGameTime();
        DisposeGo();

        skillWeapon = new GameObject("SkillWeapon");
        skillWeapon.transform.SetParent(transform);
        skillWeapon.transform.localPosition = Vector3.zero;
        skillWeapon.transform.localScale = Vector3.one;
        skillWeaponCom = skillWeapon.GetMissingComponent<PlaneWeaponCom>();
        // Per-bullet attack is the plane's saved bullet attack plus skillAtk / 6 / 30, at least 1:
        // bullet attack 10 and skillAtk 360 give 10 + 2 = 12.
        skillWeaponCom.SetAtk(Mathf.Max(1, SaveStatic.GetPlaneBulletAtk(SaveStatic.GetCurrentPlaneId()) + skillAtk / SKILL_DURATION / ANGLE_MAX));
        skillWeaponCom.SetColor(eColor.All);
        skillWeaponCom.SetBulletPerSec(60);
        skillWeaponCom.SetBulletPlus(1);
        skillWeaponCom.SetBullet("bullet2");
    }

    public override void StopSkill()
    {
        // Zeroing the start time makes any later check see the window as long past.
        startSkillTime = 0;
        DisposeGo();
        base.StopSkill();
    }

    private void DisposeGo()
    {
        if (UnityUtils.NotNull(skillWeapon))
        {
            // Deactivated first because Destroy takes effect only at the end of the frame; this
            // hides the weapon at once.
            skillWeapon.SetActive(false);
            Destroy(skillWeapon);
            skillWeapon = null;
        }

        if (UnityUtils.NotNull(skillWeaponCom))
        {
            Destroy(skillWeaponCom);
            skillWeaponCom = null;
        }
    }

    void Update()
    {
        if (isFiringSkill && UnityUtils.NotNull(skillWeapon))
        {
            // Measured in game time; once past 6 s the else branch ends the skill.
            if (TimeScaleStatic.inst.GetGameTime() - startSkillTime <= SKILL_DURATION)
            {
                if (TimeScaleStatic.inst.GetGameTime() - lastShotTime >= 0.05f)
                {
                    lastShotTime = TimeScaleStatic.inst.GetGameTime();
                    // Integer Random.Range excludes its upper bound, so the tilt is a whole number
                    // of degrees from -15 to 14 around the plane's up.
                    skillWeapon.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-15, 15));
                    skillWeaponCom.Shoot(skillWeapon.transform.up);
                }
            }
            else
            {
                StopSkill();
            }
        }
    }

    private void OnDestroy()
    {
        DisposeGo();
    }
}
