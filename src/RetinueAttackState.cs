/*
 * Each frame, a retinue in attack mode checks its current target. It switches to flying when the
 * target is missing or gone, or beyond atkRange. Within range it faces the target and fires its
 * main weapon along its up vector once attackCD of game time has passed since its last shot.
 */
using UnityEngine;
using PririTo;

public class RetinueAttackState : BaseState
{
    RetinueCom retinueCom;
    public RetinueAttackState(RetinueCom r)
    {
        retinueCom = r;
    }

    public override void Enter()
    {
        
    }

    public override void Execute()
    {
        JudgeDistance();
    }

    public override void Exit() { }

    void JudgeDistance()
    {
        // These checks cover a null reference, an object that compares equal to null (as destroyed
        // Unity objects do) and a target whose GameObject is gone.
        if (retinueCom.currentTarget == null || retinueCom.currentTarget.Equals(default(IHitable)) || retinueCom.currentTarget.GetGameObject() == null) {
            retinueCom.Fly();
            return;
        }

        // The retinue's world position is converted into the object layer's local space so it can
        // be compared with the target's local position.
        float distance = (retinueCom.currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(retinueCom.transform.position)).magnitude;

        Vector3 dir = (retinueCom.currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(retinueCom.transform.position)).normalized;

        if (distance > retinueCom.atkRange)
        {
            // Out of range, the retinue faces the direction it moved since the last frame. If it
            // did not move, this is a zero vector.
            retinueCom.transform.up = (retinueCom.transform.localPosition - retinueCom.lastLocalPos).normalized;
            retinueCom.Fly();
        }
        else
        {
            retinueCom.transform.up = dir;
            Attack();
        }        
        // Saved every frame for the next frame's heading. The early return above skips this step.
        retinueCom.lastLocalPos = retinueCom.transform.localPosition;
    }

    void Attack()
    {
        if (retinueCom.currentTarget != null && MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - retinueCom.lastShootTime >= retinueCom.attackCD)
        {
            retinueCom.lastShootTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();

            retinueCom.mainWeapon.RetinueShoot(retinueCom.transform.up);
        }
    }
}
