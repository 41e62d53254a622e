/*
 * Prepares the reward chapter before any ball moves and then hands control to the group's Move. It
 * rebuilds rewardChapterBallCom with one list per rewardEnemyGroup key. Group1 members are filled
 * with their RewardChapterBallCircleCom and Group2 members with their RewardChapterBallGooseCom.
 * It then flattens every ball's stopBallList into the shared stopBallComList. Balls remove their
 * stop balls from that shared list through RemoveStopBall.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardGroupWaitState : BaseState
{
    private GroupControlCom rewardChapterControlCom;


    public RewardGroupWaitState(GroupControlCom groupControl)
    {
        rewardChapterControlCom = groupControl;
    }

    public override void Enter()
    {
        InitData();
        InitStopBallList();
        rewardChapterControlCom.Move();
    }

    public override void Execute()
    { }

    public override void Exit()
    { }

    private void InitData()
    {
        // A fresh dictionary is created on every Enter, and each key gets an empty list first.
        // Keys other than Group1 and Group2 therefore keep empty lists.
        rewardChapterControlCom.rewardChapterBallCom = new Dictionary<int, List<RewardChapterBallCom>>();
        foreach (var e in rewardChapterControlCom.rewardEnemyGroup)
        {
            rewardChapterControlCom.rewardChapterBallCom[e.Key] = new List<RewardChapterBallCom>();
        }

        RewardChapterBallCom rBall = null;

        foreach (var e in rewardChapterControlCom.rewardEnemyGroup)
        {
            switch ((eEnemyType)e.Key)
            {
                case eEnemyType.Group1:
                    
                    for (int i = 0; i < e.Value.Count; i++)
                    {
                        rBall = e.Value[i].GetComponent<RewardChapterBallCircleCom>();
                        // Each ball is given RemoveStopBall so its stop balls can drop themselves
                        // from the shared list.
                        rBall.removeStopBall = RemoveStopBall;
                        rewardChapterControlCom.rewardChapterBallCom[(int)eEnemyType.Group1].Add(rBall);
                    }
                    break;
                case eEnemyType.Group2:
                    for (int i = 0; i < e.Value.Count; i++)
                    {
                        rBall = e.Value[i].GetComponent<RewardChapterBallGooseCom>();
                        rBall.removeStopBall = RemoveStopBall;
                        rewardChapterControlCom.rewardChapterBallCom[(int)eEnemyType.Group2].Add(rBall);
                    }
                    break;
            }
        }
    }

    private void InitStopBallList()
    {
        // This must run after InitData, because it reads the ball lists InitData has just built.
        rewardChapterControlCom.stopBallComList = new List<RewardStopBallCom>();
        foreach (KeyValuePair<int, List<RewardChapterBallCom>> e in rewardChapterControlCom.rewardChapterBallCom)
        {
            for (int i = 0; i < e.Value.Count; i++)
            {
                rewardChapterControlCom.stopBallComList.AddRange(e.Value[i].stopBallList);
            }
        }
    }

    private void RemoveStopBall(RewardStopBallCom s)
    {
        rewardChapterControlCom.stopBallComList.Remove(s);
    }
}
