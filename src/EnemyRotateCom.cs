/*
 * Spins the object about its z axis each frame, scaled by the enemy time step. Start picks the
 * spin direction, either fixed or by a coin flip, and picks the speed, either exactly rotateSpeed
 * or a random value around it.
 */
using System;
using UnityEngine;

public class EnemyRotateCom : MonoBehaviour
{
    public float rotateSpeed;

    public bool randomRotateDirection;

    public bool randomRotateSpeedBasedOnRotateSpeed = true;

    int direction;

    float speed;

	private void Start()
	{
        //子物体与父物体的方向根据随机值判定
        if (randomRotateDirection)
        {
            // Random.Range with int arguments excludes the upper bound, so it returns 1 or 2,
            // giving -1 or 1 with equal chance.
            direction = UnityEngine.Random.Range(1, 3) % 2 == 1 ? -1 : 1;
        }
        else
            direction = 1;

        //如果旋转速度不是随机的，那么在原来的基础上浮动
        if(!randomRotateSpeedBasedOnRotateSpeed)
            speed = UnityEngine.Random.Range(rotateSpeed / 2f, rotateSpeed * 5f);
        else
            speed = rotateSpeed;

	}

	void Update()
    {
        transform.localEulerAngles = transform.localEulerAngles + Vector3.forward * speed * 
            direction * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime();
    }
}
