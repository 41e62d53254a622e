/*
 * Runs the laser skill. When the base class fires TriggerSkill, a laser prefab is created under
 * the FirePos child and given a LaserCom with the skill attack and duration, and its DOTween
 * animations with id Show are played. Update watches game time. After SKILL_DURATION (3 s) it
 * plays the Finish animations once and schedules StopSkill for when the Finish tween ends.
 * StopSkill destroys the laser and, through the base class, lets skill progress build again;
 * OnDestroy calls it so the laser does not outlive this component.
 */
using PririTo;
using UnityEngine;

public class LaserPlaneSkillCom : PlaneSkillCom
{
    private const float SKILL_DURATION = 3f;
    private float startTime;
    public LaserCom skillLaser;
    private DG.Tweening.DOTweenAnimation[] dotweenList;
    private bool stoped = true;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        // skillCD holds the skill duration here, and TriggerSkill passes it on to LaserCom.Init.
        skillCD = SKILL_DURATION;
    }

    public override int GetMaxShootTime()
    {
        // Number of OnAddSkillSec events the base class counts before the laser fires.
        return 28;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();

        //初始化激光
        GameObject go = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "laser"));
        go.transform.SetParent(transform.Find("FirePos"));
        // The laser starts at zero scale, centred on FirePos and rotated 90 degrees about z.
        go.transform.localScale = Vector3.zero;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.forward * 90f;

        // Only one laser is kept: a previous one still alive is destroyed before the new one
        // replaces it.
        if (skillLaser != null)
        {
            UnityEngine.Object.Destroy(skillLaser.gameObject);
        }

        skillLaser = go.AddComponent<LaserCom>();
        skillLaser.Init(skillAtk, skillCD);

        // Timing uses game time. Clearing stoped lets Update start checking for the 3-second end.
        startTime = TimeScaleStatic.inst.GetGameTime();
        stoped = false;

        dotweenList = go.GetComponents<DG.Tweening.DOTweenAnimation>();

        //播放动效
        PlayShowLaserAnimation();
    }

    private void PlayShowLaserAnimation()
    {
        for (int i = 0; i < dotweenList.Length; i++)
        {
            dotweenList[i].DOPlayAllById("Show");
        }
    }

    private void PlayFinishLaserAnimation()
    {
        for (int i = 0; i < dotweenList.Length; i++)
        {
            dotweenList[i].DOPlayAllById("Finish");
        }

        // StopSkill is delayed by the duration of the first animation whose id is Finish, so the
        // laser is destroyed only after that animation has had time to play.
        for (int i = 0; i < dotweenList.Length; i++)
        {
            if (dotweenList[i].id == "Finish")
            {
                SupportBehavior.inst.AddCbAfter(dotweenList[i].duration, StopSkill);
                break;
            }
        }
    }

    private void Update()
    {
        if (!stoped && TimeScaleStatic.inst.GetGameTime() - startTime > SKILL_DURATION)
        {
            // Set before the finish animations start so they play once, not on every frame after
            // the limit.
            stoped = true;
            PlayFinishLaserAnimation();
        }
    }

    public override void StopSkill()
    {
        base.StopSkill();
        if (skillLaser == null)
            return;

        UnityEngine.Object.Destroy(skillLaser.gameObject);
        skillLaser = null;
    }

    private void OnDestroy()
    {
        // Destroys any laser still alive along with this component.
        StopSkill();
    }
}
