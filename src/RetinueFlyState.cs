/*
 * Each frame, a flying retinue that has a current target faces that target and attacks when within
 * atkRange. Otherwise it faces its direction of travel since the last frame. No movement happens
 * in this class.
 */
using UnityEngine;
using PririTo;

public class RetinueFlyState : BaseState
{
    RetinueCom retinueCom;
    public RetinueFlyState(RetinueCom r)
    {
        retinueCom = r;
    }

    public override void Enter()
    {
        
    }

    public override void Execute()
    {
        RefreshAtk();
    }

    public override void Exit() { }

    /// <summary>
    /// Selects the nearest hittable entry in targets with no range limit. A null list leaves
    /// currentTarget unchanged, and a list with nothing hittable sets it to null.
    /// </summary>
    void RefreshPlaneTarget()
    {
        float minDistance = float.MaxValue;
        IHitable nearestTarget = null;
        if (retinueCom.targets == null) {
            return;
        }
        for (int j = 0; j < retinueCom.targets.Count; ++j)
        {
            if (!retinueCom.targets[j].Equals(default(IHitable)) && retinueCom.targets[j].CanHit())
            {
                float distance = Vector3.Distance(retinueCom.targets[j].GetLocalPos(), retinueCom.transform.localPosition);
                //更远的敌人将不会被设置为目标
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestTarget = retinueCom.targets[j];
                }
            }
        }
        retinueCom.currentTarget = nearestTarget;
    }
    void RefreshAtk()
    {
        // With no target, the method returns before lastLocalPos is updated, so the next heading
        // is measured from an older position.
        if (retinueCom.currentTarget == null || retinueCom.currentTarget.Equals(default(IHitable)))
        {
            return;
        }

        float distance = (retinueCom.currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(retinueCom.transform.position)).magnitude;
        Vector3 dir = (retinueCom.currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(retinueCom.transform.position)).normalized;
        // The comparison includes the boundary, so at exactly atkRange this state attacks,
        // matching RetinueAttackState.
        if (distance <= retinueCom.atkRange)
        {
            retinueCom.transform.up = dir;
            retinueCom.Attack();
        }
        else
        {
            retinueCom.transform.up = (retinueCom.transform.localPosition - retinueCom.lastLocalPos).normalized;
        }
        retinueCom.lastLocalPos = retinueCom.transform.localPosition;
    }
}
