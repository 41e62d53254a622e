/*
 * Runs the reward group's balls one at a time along predefined paths. Enter first assigns each
 * ball its path data from RewardBallMoveDataManager and then places it at the first path point.
 * This order is needed because SetPosition reads the data InitData writes. It then gathers every
 * ball into a pending list with FinishMove as its completion callback, and starts one ball picked
 * at random. Each FinishMove hides the finished ball, parks it off screen and starts the next
 * random ball, until the pending list is empty. ResetGroupEnemyMove repeats the same four steps as
 * an event handler.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class RewardGroupMoveState : BaseState
{
    private GroupControlCom rewardChapter;
    private List<RewardChapterBallCom> reward;
    private List<RewardChapterBallCom> finishMoveReward;

    public RewardGroupMoveState(GroupControlCom groupControl)
    {
        rewardChapter = groupControl;
    }

    public override void Enter()
    {
        InitData();
        SetPosition();
        InitEvent();
        MoveRewardEnermy();
    }

    private void ResetGroupEnemyMove(object[] args)
    {
        InitData();
        SetPosition();
        InitEvent();
        MoveRewardEnermy();
    }

    private void InitEvent()
    {
        // The pending list is rebuilt from rewardChapterBallCom each time, so a reset brings back
        // balls that had already run.
        reward = new List<RewardChapterBallCom>();
        finishMoveReward = new List<RewardChapterBallCom>();
        foreach (KeyValuePair<int, List<RewardChapterBallCom>> e in rewardChapter.rewardChapterBallCom)
        {
            reward.AddRange(e.Value);
        }

        for (int i = 0; i < reward.Count; i++)
        {
            // Every ball reports back to this state when its path ends.
            reward[i].isFinishMove = FinishMove;
        }
    }

    public override void Execute()
    { }

    public override void Exit()
    { }

    private void InitData()
    {
        RectTransform rect;
        // Each group's move data is sized from its first member's RectTransform and its member
        // count, so every group list must be non-empty.
        foreach (KeyValuePair<int, List<Transform>> e in rewardChapter.rewardEnemyGroup)
        {
            rect = e.Value[0].transform.GetComponent<RectTransform>();
            RewardBallMoveDataManager.inst.SetBallMoveData(rect.sizeDelta, e.Value.Count, e.Key);
        }

        foreach (KeyValuePair<int, List<RewardChapterBallCom>> e in rewardChapter.rewardChapterBallCom)
        {
            switch ((eEnemyType)e.Key)
            {
                case eEnemyType.Group1:
                    // A count mismatch logs and returns, leaving this group and any later groups
                    // without move data.
                    if (e.Value.Count != RewardBallMoveDataManager.inst.rewardBallCircleMoveDataList.Count)
                    {
                        Debug.LogError("The count of rewardBall1MoveDataList does not match the RewardBall1Com count");
                        return;
                    }
                    for (int i = 0; i < e.Value.Count; i++)
                    {
                        e.Value[i].rewardBallMoveData = RewardBallMoveDataManager.inst.rewardBallCircleMoveDataList[i];
                    }
                    break;
                case eEnemyType.Group2:
                    if (e.Value.Count != RewardBallMoveDataManager.inst.rewardBallGooseMoveDataList.Count)
                    {
                        Debug.LogError("The count of rewardBall1MoveDataList does not match the RewardBall2Com count");
                        return;
                    }
                    for (int i = 0; i < e.Value.Count; i++)
                    {
                        e.Value[i].rewardBallMoveData = RewardBallMoveDataManager.inst.rewardBallGooseMoveDataList[i];
                    }
                    break;
            }
        }
    }


    private void SetPosition()
    {
        foreach (KeyValuePair<int, List<RewardChapterBallCom>> e in rewardChapter.rewardChapterBallCom)
        {
            for (int i = 0; i < e.Value.Count; i++)
            {
                // Places each ball at the first point of its assigned path.
                e.Value[i].transform.localPosition = e.Value[i].rewardBallMoveData.position[0];
            }
        }
    }



    public void FinishMove(RewardChapterBallCom ball)
    {
        // Records the finished ball and clears its callback so the same ball cannot report twice.
        finishMoveReward.Add(ball);

        ball.isFinishMove = null;
        ball.gameObject.SetActive(false);
        EvtDispatcher.Trigger(Events.OnRemoveEnemyGroup, ball);
        // Parks the ball ten screen widths to the left; on a 1080-wide screen that is x = -10800.
        ball.transform.localPosition = new Vector3(-10 * Screen.width, 0, 0);

        MoveRewardEnermy();
    }

    public void MoveRewardEnermy()
    {
        if (reward.Count > 0)
        {
            // The upper bound is exclusive, so the index is always valid. Removing the ball after
            // starting it means each one runs once per round. An empty list ends the sequence.
            int randIndex = UnityEngine.Random.Range(0, reward.Count);
            reward[randIndex].gameObject.SetActive(true);
            EvtDispatcher.Trigger(Events.OnAddEnemyGroup, reward[randIndex]);
            reward[randIndex].StartMove();
            reward.RemoveAt(randIndex);
        }
    }

}
