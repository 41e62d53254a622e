/*
 * Elite enemy variant that uses its own AI and enters a dedicated dead state instead of the base
 * death handling.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EliteEnemyCom : EnemyCom
{

    protected override void InitAI()
    {
        ai = new EliteEnemyAI(this);
    }

    public override void Dead(bool isDeadBecausePlayer)
    {
        ChangeState(new EliteEnemyDeadState(this, isDeadBecausePlayer));
    }
}
