/*
 * Reward ball that walks the points in rewardBallMoveData while rotating its Colors child at a
 * speed set per leg. StartMove must run first: it orients the ball by which screen edge the first
 * point lies beyond, resets the arrival flags and start time, and reads the speed. Update waits
 * for canMove and the configured delay in enemy time, then steps along the current leg until its
 * end point counts as reached. Once every leg is done, it clears the orbs and reports through
 * isFinishMove.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardChapterBallGooseCom : RewardChapterBallCom
{
    public Vector3 rotation;
    

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Update()
    {
        base.Update();
        if (!canMove || TimeScaleStatic.inst.GetEnemyTime() - startTime < rewardBallMoveData.delayTime )
            return;
        if (offset < rewardBallMoveData.position.Count)
        {
            if (!haveArrivedPos[offset-1 ])
            {
                // Each step is the leg direction times moveSpeed, the enemy delta time and the
                // global speed factor. Example: speed 200, delta 0.02 and factor 1 move the ball 4
                // units.
                transform.localPosition += ((rewardBallMoveData.position[offset] - rewardBallMoveData.position[offset-1]).normalized * moveSpeed * TimeScaleStatic.inst.GetEnemyTimeDeltaTime()* AppStatic.enemySpeedPlus);
                // The rotation for leg offset-1 uses that leg's own rotate speed, in degrees per
                // second of enemy time.
                rotateObj.localEulerAngles += rewardBallMoveData.rotateSpeed[offset - 1] * Vector3.forward * TimeScaleStatic.inst.GetEnemyTimeDeltaTime();
                // A point counts as reached within 10 units, since the fixed-size steps rarely
                // land exactly on it, or once the ball has passed it along its leg.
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
            // After the last leg this runs every frame while isFinishMove is set, and stopBallList
            // is emptied first.
            if (isFinishMove!=null)
            {
                stopBallList.Clear();
                isFinishMove(this);
            }
        }
    }

    private void InitRotation()
    {
        // The x edges are checked before the y edges. Example: on a 1080-wide screen, a first
        // point at x = -700 lies left of -540, giving -180 degrees.
        if (rewardBallMoveData.position[0].x< -Screen.width/2)
        {
            transform.localEulerAngles = -180 * Vector3.forward;
        }
        else if (rewardBallMoveData.position[0].x > Screen.width / 2)
        {
            transform.localEulerAngles = 0 * Vector3.forward;
        }
        else if (rewardBallMoveData.position[0].y > Screen.height / 2)
        {
            transform.localEulerAngles = 90 * Vector3.forward;
        }
        else if (rewardBallMoveData.position[0].y < -Screen.height / 2)
        {
            transform.localEulerAngles = -90 * Vector3.forward;
        }

        // Orbs are reset to zero world rotation, so they don't take on the parent's turn.
        for (int i = 0; i < stopBallList.Count; i++)
        {
            stopBallList[i].transform.eulerAngles = Vector3.zero;
        }
    }
    public override void StartMove()
    {
        InitRotation();
        canMove = true;
        haveArrivedPos = new List<bool>();
        startTime = TimeScaleStatic.inst.GetEnemyTime();
        // One rotate speed is needed per leg, so 4 points need 3 speeds. On a mismatch the method
        // logs and returns before filling the flags or the speed.
        if ( rewardBallMoveData.rotateSpeed.Count != rewardBallMoveData.position.Count-1)
        {
            Debug.LogError("In RewardChapterBall1Com,the rotateSpeed count do not match the pos count");
            return;
        }
        // Creates one arrival flag per leg, which is the point count minus one.
        for (int i = 1; i < rewardBallMoveData.position.Count; i++)
        {
            haveArrivedPos.Add(false);
        }
       moveSpeed= GetSpeed();
    }


}
