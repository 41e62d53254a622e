/*
 * Flies an enemy toward a target and re-aims it a limited number of times. Enter aims at the
 * target's position, or at the origin when the target is null. Execute may pick a new target
 * direction, lets ChangeDirection blend the current direction toward it frame by frame, and then
 * advances the position.
 */
using UnityEngine;
using PririTo;

public class EnemyFlyToDirState : BaseState {

    private EnemyCom enemyCom;
    private Transform target;
    private Vector3 targetDirection;

    private Vector3 preDirection;

    private float speedRateWithChapter;

    int enemyFollowNum = 0; //跟踪了几次玩家位置
    float enemyFollowTime = 0;    //跟踪敌人位置的时间


    /// <summary>
    /// initEnemyFollowTime is the maximum number of re-aims and initEnemyFollowSec is the interval
    /// of enemy time between them. Both are read from the model in Enter.
    /// </summary>
    int initEnemyFollowTime;
    float initEnemyFollowSec;

    private bool startMove = false;
    private bool needChangeDirection = false;

    public EnemyFlyToDirState(EnemyCom e, Transform t, float speedRate)
	{
		enemyCom = e;
        target = t;

        speedRateWithChapter = speedRate;
    }

	public override void Enter() {
        initEnemyFollowTime = enemyCom.model.GetEnemyFollowTime();
        initEnemyFollowSec = enemyCom.model.GetEnemyFollowSec();

        preDirection = ((target == null ? Vector3.zero : target.localPosition) - enemyCom.transform.localPosition).normalized;
        targetDirection = preDirection;

        enemyCom.direction = preDirection;
    }

	public override void Execute()
	{
        //每隔一段时间重新定位玩家位置，方向
        if (enemyFollowNum < initEnemyFollowTime && MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - enemyFollowTime >= initEnemyFollowSec)
        {
            enemyFollowTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
            enemyFollowNum++;
            targetDirection = ((target == null ? Vector3.zero : target.localPosition) - enemyCom.transform.localPosition).normalized;
            // The direction at this moment becomes the fixed start of the blend that
            // ChangeDirection steps away from.
            preDirection = enemyCom.direction;
            needChangeDirection = true;
        }
        ChangeDirection();

        

		// The direction is normalized because a blended direction is shorter than unit length
		// partway through a turn. The distance per frame is speed times the chapter rate, enemy
		// delta time and the global enemy speed multiplier.
		enemyCom.transform.localPosition += enemyCom.direction.normalized * enemyCom.GetSpeed() * speedRateWithChapter * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime() * 
            AppStatic.enemySpeedPlus;
    }

    void ChangeDirection()
    {
        if (!needChangeDirection) {
            return;
        }

        // Once x and y are both within 0.05 of the target, the direction snaps to it and the blend
        // ends. z is left unchanged.
        if (Mathf.Abs(enemyCom.direction.x - targetDirection.x) < 0.05f &&
            Mathf.Abs(enemyCom.direction.y - targetDirection.y) < 0.05f) {
            enemyCom.direction.x = targetDirection.x;
            enemyCom.direction.y = targetDirection.y;
            needChangeDirection = false;
            preDirection = targetDirection;
        }
        else {
            // Each frame adds the full gap from the direction at the re-aim times delta time, so a
            // turn takes about one second of enemy time at any angle.
            enemyCom.direction.x += (targetDirection.x - preDirection.x) * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime();
            enemyCom.direction.y += (targetDirection.y - preDirection.y) * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime();
        }
    }

	public override void Exit() { }


}
