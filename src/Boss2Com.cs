/*
 * A single-body boss that takes damage directly and tracks progress against the first health value
 * it was given. BeHit plays a sound and works out the damage, which is divided when damReduction
 * is on. It then applies the damage through SetHP, shows the hit effect and raises OnBossBeHit.
 * SetHP clamps health at zero, and the first time it reaches zero it disables the collider, spawns
 * a blast and destroys the object. SetColor recolours the skin through Boss2SkinCom.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Boss2Com : BaseBossCom
{
    public GameObject red;
    public GameObject yellow;
    public GameObject blue;

    float totalHp;
    private Boss2SkinCom skinCom;

    public bool damReduction = false;

    protected override void Awake()
    {
        base.Awake();
        InitData();
        SetCanReceiveForce(false);
    }

    private void InitData()
    {
        skinCom = transform.Find("Skins").GetComponent<Boss2SkinCom>();
        // Turns off the hit-scale reaction for this boss's effect component.
        eftCom.canBeHitScale = false;
    }

    protected override void InitAI()
    {
        ai = new Boss2AI(this);
    }

    public void FlyTo(Vector3 pos, Action cb)
    {
        ChangeState(new Boss2FlyToState(this, pos, cb));
    }

    public void WaveAndAttack()
    {
        ChangeState(new Boss2ChangeColorAndAttackState(this));
    }

    public override void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
        Mgr.audioMgr.PlayEnemyBeHit();
        float damage = atk;

        // Damage becomes a third of the attack, but never below 1. For example, 9 becomes 3 and 2
        // becomes 1.
        if (damReduction)
            damage = Mathf.Clamp(damage / 3, 1, float.MaxValue);
           

        SetHP(hp - damage);
        PlayBeHitEffect(comFrom, pos, GamePanel.GetEffectLayerTransform());
        EvtDispatcher.Trigger(Events.OnBossBeHit, this, pos);
    }

    public override void SetHP(float h)
    {
        // totalHp latches onto the first value passed in. If that value is 0, it stays unset and
        // the next call sets it.
        totalHp = totalHp == 0 ? h : totalHp;
        hp = Mathf.Max(h, 0);

        // The isDead check stops a second zero-health update from repeating the blast and destroy.
        if (hp == 0 && !isDead)
        {
            isDead = true;
            Collider co = GetComponent<Collider>();
            if (co != null)
            {
                co.enabled = false;
            }
            EvtDispatcher.Trigger(Events.OnCreateBlast, GamePanel.GetEffectLayerTransform().InverseTransformPoint(transform.position), GetColor(), 3);
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    public override float GetBossHpPercent()
    {
        return (totalHp - hp) / totalHp;
    }

    public override List<IHitable> GetHitPoints(eColor c)
    {
        if (CanHit())
        {
            return new List<IHitable>() { this };
        }

        return new List<IHitable>();
    }

    private void HideColor()
    {
    }

    public override void SetColor(eColor c)
    {
        HideColor();
        currentColor = c;
        skinCom.ChangeColor(GameStatic.GetColor(c));
    }

    public override bool IsDead()
    {
        return isDead;
    }
}
