/*
 * Handles an enemy's death. For a death the player caused, it first returns if the enemy is
 * already gone. Otherwise, if the enemy has a chest, it raises a chest-creation event with one of
 * four chest types picked at random, then plays the blast effect in the enemy's current color and
 * type. The death sound plays in every path except that early return.
 */
using UnityEngine;
using System.Collections.Generic;
using PririTo;
using System;

/// <summary>
/// 敌人死亡状态
/// </summary>
public class EnemyDeadState : BaseState
{
    public EnemyCom enemy;
    bool isDeadBecausePlayer;       //敌人是玩家此时间打死的，如果不是则不播放对应特效

    public EnemyDeadState(EnemyCom e , bool isDeadBecausePlayer)
    {
        this.isDeadBecausePlayer = isDeadBecausePlayer;
        enemy = e;
    }

    public override void Enter() 
    {
        if (isDeadBecausePlayer)
        {
            if (!enemy.NotNull()) {
                return;
            }

            //如果有箱子开启的话，创建箱子显示表现
            if (enemy.HasChest())
            {
                // RandomUtils.GetRand picks one entry from the four types. The type goes into the
                // OnCreateChest event together with the enemy's position.
                Type t = RandomUtils.GetRand(new List<Type>()
                {
                    typeof(ExplodeChestCom),
                    typeof(FireUpChestCom),
                    typeof(AllColorChestCom),
                    typeof(SlowDownChestCom)
                });
                EvtDispatcher.Trigger(Events.OnCreateChest, enemy.transform.localPosition,t);
            }

            

            enemy.eftCom.PlayBlastPrefab(enemy.transform.localPosition, GamePanel.GetEffectLayerTransform(), enemy.currentColor, enemy.model.GetEnemyType());
        }
        //播放敌人死亡声音
        Mgr.audioMgr.PlayEnemyDead();
    }

    public override void Execute()
    {
        
    }

    public override void Exit() { }

    void ChangeBlastColor(Transform t, eColor eC)
    {
        Color c = GameStatic.GetColor(eC);
        var particleSystems = t.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particleSystems.Length; i++)
        {
            // MainModule is a struct, but setting startColor on this copy still updates the
            // particle system it came from.
            ParticleSystem.MainModule main = particleSystems[i].main;
            main.startColor = c;
        }
    }
}
