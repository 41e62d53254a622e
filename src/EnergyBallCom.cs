/*
 * Moves in a straight line at 150 units per second of game time unless the game is paused. It hits
 * each hittable it touches with EnergyBall damage and calls EnemyReturnDirection on it. Touching a
 * boss calls StopSkillAhead, which the energy-ball skill sets to its StopSkill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnergyBallCom : MonoBehaviour
{
	private float atk;

	private float speed = 150f;

	private Vector3 direction;

	public Action StopSkillAhead;

	private float returnTime = 0.05f;

	private Dictionary<IHitable, float> targets = new Dictionary<IHitable, float>();

	private void Start()
	{
	}

	public void Init(Vector3 d, float a)
	{
		direction = d.normalized;
		atk = a;
	}

	private void Update()
	{
		if (!TimeScaleStatic.IsGamePause())
		{
			base.transform.localPosition += direction * speed * TimeScaleStatic.inst.GetGameTimeDeltaTime();
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		IHitable target = collision.GetComponent<IHitable>();
		if (target != null)
		{
			target.BeHit(eHitComType.EnergyBall, atk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(target.GetWorldPos()));
			target.EnemyReturnDirection();
			targets.Remove(target);
		}
		if (target is BaseBossCom && StopSkillAhead != null)
		{
			StopSkillAhead();
		}
	}
}
