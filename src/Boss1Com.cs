/*
 * Spreads a boss's health across three coloured child balls, which are the only things that can
 * actually be damaged. Awake finds the Red, Yellow and Blue children under "Colors" and adds a
 * StopBallCom to each. SetHP must run after that, because it gives each ball a third of the total
 * and registers OnBallDead. Hits reach the boss only through GetHitPoints, which hands out the
 * balls matching a colour, since the body's own BeHit does nothing and CanHit is false. When the
 * last ball dies, OnBallDead marks the boss dead, turns off its collider and destroys it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Boss1Com : BaseBossCom
{
    public Transform redTrans;
    public Transform yellowTrans;
    public Transform blueTrans;
    public StopBallCom redBall;
    public StopBallCom yellowBall;
    public StopBallCom blueBall;

    public float rotationSpeed = -40;

    protected override void Awake()
    {
        base.Awake();
        InitData();
        SetCanReceiveForce(false);
    }

    private void InitData()
    {
        redTrans = transform.Find("Colors/Red");
        yellowTrans = transform.Find("Colors/Yellow");
        blueTrans = transform.Find("Colors/Blue");
        redBall = redTrans.gameObject.AddComponent<StopBallCom>();
        yellowBall = yellowTrans.gameObject.AddComponent<StopBallCom>();
        blueBall = blueTrans.gameObject.AddComponent<StopBallCom>();
    }

    public override void SetHP(float newHp)
    {
        hp = newHp;
        // With 90 passed in, each ball is initialised with 30.
        redBall.Init(hp / 3, eColor.Red, OnBallDead);
        yellowBall.Init(hp / 3, eColor.Yellow, OnBallDead);
        blueBall.Init(hp / 3, eColor.Blue, OnBallDead);
    }

    public override float GetBossHpPercent()
    {
        return (hp - redBall.hp - yellowBall.hp - blueBall.hp) / hp;
    }

    private void OnBallDead(StopBallCom ball)
    {
        // Each ball death spawns a blast at the ball's position, converted into the effect layer's
        // local space and tinted with the ball's colour.
        EvtDispatcher.Trigger(Events.OnCreateBlast, GamePanel.GetEffectLayerTransform().InverseTransformPoint(ball.transform.position), ball.GetColor(), 3);
        // Only the third death ends the boss; earlier deaths just produce the blast.
        if (redBall.IsDead() && yellowBall.IsDead() && blueBall.IsDead())
        {
            SetIsDead(true);
            Collider co = GetComponent<Collider>();
            if (co != null)
            {
                co.enabled = false;
            }
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    public override List<IHitable> GetHitPoints(eColor c)
    {
        // A single colour yields at most that one ball, and only while it can be hit. eColor.All
        // yields every hittable ball in the order yellow, red, blue. Any other case returns an
        // empty list.
        List<IHitable> ret = new List<IHitable>();
        if (c == eColor.Blue && blueBall.CanHit())
        {
            ret.Add(blueBall);
        }
        else if (c == eColor.Red && redBall.CanHit())
        {
            ret.Add(redBall);
        }
        else if (c == eColor.Yellow && yellowBall.CanHit())
        {
            ret.Add(yellowBall);
        }
        else if (c == eColor.All)
        {
            if (yellowBall.CanHit())
            {
                ret.Add(yellowBall);
            }
            if (redBall.CanHit())
            {
                ret.Add(redBall);
            }
            if (blueBall.CanHit())
            {
                ret.Add(blueBall);
            }
        }
        return ret;
    }

    protected override void InitAI()
    {
        ai = new Boss1AI(this);
    }

    public void FlyAndRotTo(Vector3 pos, Action cb)
    {
        ChangeState(new Boss1FlyAndRotToState(this, pos, cb));
    }

    public void WaveAndAttack()
    {
        ChangeState(new Boss1WaveAndAttackState(this));
    }

    public override void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
    }

    public override void SetColor(eColor c)
    {
        currentColor = eColor.All;
    }

    public override bool CanHit()
    {
        return false;
    }

    public override bool IsDead()
    {
        return blueBall.IsDead() && redBall.IsDead() && yellowBall.IsDead();
    }
}
