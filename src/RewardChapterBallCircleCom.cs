/*
 * Moves a reward ball along the points of its RewardBallMoveData, one straight leg at a time,
 * after its delay, while spinning rotateObj at the speed given for each leg. StartMove must run
 * first to reset the leg index and arrival flags and to read the speed. When the last point is
 * reached, Update clears stopBallList and reports the finish through isFinishMove.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PririTo;

public class RewardChapterBallCircleCom : RewardChapterBallCom
{
    protected override void Awake()
    {
        base.Awake();

    }

    public override void StartMove()
    {
        canMove = true;
        //offset 从 1 开始 offset 表示current
        offset = 1;
        haveArrivedPos = new List<bool>();
        startTime = TimeScaleStatic.inst.GetEnemyTime();
        // The data must hold one rotate speed per leg, so the speed count must be one less than
        // the point count.
        if (rewardBallMoveData.rotateSpeed.Count != rewardBallMoveData.position.Count - 1)
        {
            Debug.LogError("In RewardChapterBall1Com,the rotateSpeed count do not match the pos count");
            return;
        }
        //清空到达位置信息
        for (int index = 1; index < rewardBallMoveData.position.Count; index++)
        {
            haveArrivedPos.Add(false);
        }

        //获取速度
        moveSpeed = GetSpeed();
    }

    protected override void Update()
    {
        base.Update();
        // The delay counts from StartMove in enemy time; until it passes, the ball neither moves
        // nor spins.
        if (!canMove || TimeScaleStatic.inst.GetEnemyTime() - startTime < rewardBallMoveData.delayTime) return;
        if (offset < rewardBallMoveData.position.Count)
        {
            if (!haveArrivedPos[offset - 1])
            {
                // The direction comes from the listed points, not from the current position, and
                // the ball is not snapped on arrival, so a leftover offset carries into the next
                // leg; for example, from (-640, 480) toward (-180, 0) it moves along the
                // normalized vector (460, -480).
                transform.localPosition += (rewardBallMoveData.position[offset] - rewardBallMoveData.position[offset - 1]).normalized *
                    moveSpeed * TimeScaleStatic.inst.GetEnemyTimeDeltaTime() * AppStatic.enemySpeedPlus;
                rotateObj.localEulerAngles += rewardBallMoveData.rotateSpeed[offset - 1] * Vector3.forward * TimeScaleStatic.inst.GetEnemyTimeDeltaTime() * AppStatic.enemySpeedPlus;
                // A point counts as reached within 10 units, or once the ball has passed it along
                // its leg, so a large frame step that overshoots still ends the leg.
                if ((transform.localPosition - rewardBallMoveData.position[offset]).magnitude <= 10 ||
                    Vector3.Dot(rewardBallMoveData.position[offset] - transform.localPosition, rewardBallMoveData.position[offset] - rewardBallMoveData.position[offset - 1]) <= 0)
                {
                    haveArrivedPos[offset - 1] = true;
                    offset++;
                }
            }
        }
        else
        {
            // This runs on every frame after the last leg for as long as canMove stays true.
            if (isFinishMove != null)
            {
                stopBallList.Clear();
                isFinishMove(this);
            }
        }
    }
}
