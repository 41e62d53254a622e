/*
 * Reward-stage enemy made of several RewardStopBallCom orbs under a Colors child plus a centre
 * ball under Skins/Init, all collected in stopBallList during Awake. Colour, hit points and weight
 * are pushed down to every orb, and each orb reports its own death back through OnBallDead. Direct
 * hits on the big ball, AI setup and movement do nothing here; subclasses supply the movement.
 * When the last orb dies, the ball advances its path offset, calls isFinishMove and raises
 * OnEnemyDead.
 */
using PririTo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardChapterBallCom : EnemyCom
{
    public RewardBallMoveData rewardBallMoveData;
    public float startTime;
    public float moveSpeed;
    public bool canMove;
    public Transform rotateObj;
    public Transform centerObj;
    /// <summary>
    /// Index of the path point being approached; the leg being walked is offset-1.
    /// </summary>
    protected int offset=1;
    public List<Vector3> movePos;
    /// <summary>
    /// One flag per path leg, set once the ball reaches that leg's end point.
    /// </summary>
    public List<bool> haveArrivedPos;
    public List<float> rotateSpeed;
    public bool haveDestroyed;
    public Action<RewardStopBallCom> removeStopBall;
    public Action<RewardChapterBallCom> isFinishMove;
    protected RewardStopBallCom centerBallCom;

    protected override void Awake()
    {
        base.Awake();
        rotateObj = transform.Find("Colors");
        centerObj = transform.Find("Skins/Init");
        centerBallCom = centerObj.GetComponent<RewardStopBallCom>();
        RewardStopBallCom[] comList = rotateObj.GetComponentsInChildren<RewardStopBallCom>();
        List<RewardStopBallCom> orbs = new List<RewardStopBallCom>(comList);
        stopBallList = new List<RewardStopBallCom>();
        for (int i = 0; i < orbs.Count; i++)
        {
            stopBallList.Add(orbs[i]);
        }
        // The centre ball is appended after the orbs, so it counts toward the remaining total.
        stopBallList.Add(centerBallCom);
    }
 
    

    protected override void Start()
    {
        base.Start();
        SetWeight();
    }

    private void SetWeight()
    {
        int value = GetWeight();
        for (int i = 0; i < stopBallList.Count; i++)
        {
            stopBallList[i].weight =value;
        }
    }

    public override void SetColor(eColor c)
    {
        currentColor = c;
        // The centre ball is also in stopBallList, so it is recoloured twice.
        centerBallCom.SetColor(c);
        for (int i = 0; i < stopBallList.Count; i++)
        {
            stopBallList[i].SetColor(c);
        }
    }

    public override void SetHP(float newHp)
    {
        centerBallCom.SetHp(newHp);
        for (int i = 0; i < stopBallList.Count; i++)
        {
            // The death callback is wired here, so orbs report deaths only after SetHP has run.
            stopBallList[i].onDeadCb = OnBallDead;
            stopBallList[i].SetHp(newHp);
        }
    }
    public override void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
    }
    public virtual void StartMove()
    {
      
    }

    protected override void InitAI()
    {
       
    }

    protected override void OnDestroy()
    {
    }

    public virtual bool IsFinishMove()
    {
        return false;
    }
    /// <summary>
    /// 当小球在大球上打死
    /// </summary>
    public void OnBallDead(RewardStopBallCom ball)
    {
        
        // The position is captured in object-layer space before the ball is destroyed, with z
        // forced to -1.
        Vector3 effPos = GamePanel.GetObjectLayerTransform().InverseTransformPoint(ball.transform.position);
        effPos.z = -1;
        stopBallList.Remove(ball);
        if (removeStopBall != null)
        {
            removeStopBall(ball);
        }
        ball.Destroy();
        if (stopBallList.Count == 0)
        {
            // The current leg is marked as reached and offset steps on before the finish callback
            // runs.
            haveArrivedPos[offset - 1] = true;
            offset++;
            isFinishMove(this);
            PlayBlastEff(effPos);
            EvtDispatcher.Trigger(Events.OnEnemyDead, this,true);
        }
        else
        {
            // While orbs remain, each death plays an effect and raises OnRewardStopBallDead for
            // that orb.
            PlayBlastEff(effPos);
            EvtDispatcher.Trigger(Events.OnRewardStopBallDead, ball);
        }
    }
    private void PlayBlastEff( Vector3 pos)
    {
        eftCom.PlayBlastPrefab(pos, GamePanel.GetEffectLayerTransform(), currentColor, eEnemyType.Small);
    }
    public override void Dead(bool isDeadBecausePlayer)
    {
        base.Dead(isDeadBecausePlayer);
    }
}
