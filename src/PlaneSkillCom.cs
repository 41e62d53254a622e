/*
 * Base for plane skills. Init subscribes to the OnAddSkillSec event, reads the skill attack from
 * saved data, builds a progress bar under the plane and stores the effect component. Each event
 * adds one to progress. When progress reaches GetMaxShootTime, the fire effect plays and
 * TriggerSkill runs 0.5 s later. isFiringSkill blocks further progress from that moment until a
 * subclass calls StopSkill. Init must run before events arrive, since it supplies the effect
 * component and bar used here.
 */
using PririTo;
using System.Collections.Generic;
using UnityEngine;

public class PlaneSkillCom : MonoBehaviour
{
    private int progress;
    public float skillCD;
    public float skillAtk;
    public SkillProgressBarCom skillProgressUI;
    private PlaneEffectCom effectCom;
    protected bool isFiringSkill;

    /// <summary>
    /// 增加发射技能进度
    /// </summary>
    public void AddDeltaTime()
    {
        if (!isFiringSkill)
        {
            progress++;
            if (progress >= GetMaxShootTime())
            {
                // Example with the default limit of 10: the tenth event sets the flag, resets
                // progress to 0 and schedules TriggerSkill, so the bar drops back to empty; later
                // events are ignored while the flag is set.
                isFiringSkill = true;
                progress = 0;
                effectCom.PlayFireSkillEff();
                SupportBehavior.inst.AddCbAfter(0.5f, TriggerSkill);
            }
            RefreshProgress((float)progress / GetMaxShootTime());
        }
    }

    /// <summary>
    /// Subclasses override this with their own event count.
    /// </summary>
    public virtual int GetMaxShootTime()
    {
        return 10;
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnAddSkillSec, OnAddDeltaTime);
    }

    public virtual void Init(PlaneEffectCom effCom)
    {
        // Removing before adding keeps a repeated Init from registering the handler twice.
        EvtDispatcher.RemoveListener(Events.OnAddSkillSec, OnAddDeltaTime);
        EvtDispatcher.AddListener(Events.OnAddSkillSec, OnAddDeltaTime);
        skillAtk = SaveStatic.GetSkill();
        InitSkillUI();
        SetEffectCom(effCom);
    }

    private void OnAddDeltaTime(params object[] args)
    {
        AddDeltaTime();
    }

    public virtual void InitSkillUI()
    {
        GameObject go = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "skillProgress"));
        go.transform.SetParent(transform);

        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        skillProgressUI = go.GetComponent<SkillProgressBarCom>();
    }

    private void RefreshProgress(float v)
    {
        skillProgressUI.SetProgress(v);
    }

    protected virtual void TriggerSkill()
    {
        isFiringSkill = true;
    }

    public void SetEffectCom(PlaneEffectCom effCom)
    {
        effectCom = effCom;
    }

    public virtual void StopSkill()
    {
        isFiringSkill = false;
    }

    public void Dispose()
    {
        if (SupportBehavior.inst != null)
        {
            // Cancels a TriggerSkill still waiting on its 0.5 s delay.
            SupportBehavior.inst.RemoveCb(TriggerSkill);
        }
        EvtDispatcher.RemoveListener(Events.OnAddSkillSec, OnAddDeltaTime);
    }

    public virtual void SetTargetList(List<IHitable> t)
    {

    }
}
