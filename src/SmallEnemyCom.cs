/*
 * Enemy whose AI is a SmallEnemyAI bound to itself; its death goes straight to the base handling.
 */
using UnityEngine;

public class SmallEnemyCom : EnemyCom
{
    protected override void InitAI()
    {
        ai = new SmallEnemyAI(this);
    }

    public override void Dead(bool isDeadBecausePlayer)
    {
        base.Dead(isDeadBecausePlayer);
    }
}
