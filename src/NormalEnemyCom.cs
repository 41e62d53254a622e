/*
 * An enemy whose only difference from EnemyCom is the AI it builds.
 */
using UnityEngine;
using PririTo;

public class NormalEnemyCom : EnemyCom
{
    protected override void InitAI()
    {
        // Called from the base Awake, so the NormalEnemyAI exists before Start runs it.
        ai = new NormalEnemyAI(this);
    }
}
