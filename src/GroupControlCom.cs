/*
 * A state-machine component for a reward group: it enters the waiting state on Start and switches
 * to the moving state when Move is called. It holds the group's members in dictionaries keyed by
 * an int wave index.
 */
using System.Collections.Generic;
using UnityEngine;
using PririTo;
using DG.Tweening;

public class GroupControlCom:BaseFSMCom
{

    Vector3 groupSize;
    //成员列表使用字典做_用大波小波区分
    public Dictionary<int, List<RewardChapterBallCom>> rewardChapterBallCom;
    public Dictionary<int, List<Transform>> rewardEnemyGroup;

    public List<RewardStopBallCom> stopBallComList;  

    protected override void Awake()
    {
        base.Awake();
        // Only rewardEnemyGroup is created here; rewardChapterBallCom must be assigned from
        // outside before use.
        rewardEnemyGroup = new Dictionary<int, List<Transform>>();
    }

    public void Start()
    {
        Wait();
    }

    public void Wait()
    {
        ChangeState(new RewardGroupWaitState(this));
    }

    public void Move()
    {
        ChangeState(new RewardGroupMoveState(this));
    }
}
