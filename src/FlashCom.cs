/*
 * Draws a jagged lightning line from a weapon transform to a hittable target and damages the
 * target while it can be hit. Start finds the hitpoint and startpoint children, sizes the line
 * renderer to vectorCount points and sets its width curve. Every 0.05 s of game time, Update
 * re-jitters the middle points, spins both end sprites and hits the target with atk. The flash
 * destroys itself once the target can no longer be hit. from and to must be set before Start.
 */
using System;
using System.Linq;
using UnityEngine;

public class FlashCom : MonoBehaviour
{
	public Transform from;

	public IHitable to;

	public GameObject hitPoint;

	public GameObject startPoint;

	public float atk;

	public int vectorCount = 6;

	private LineRenderer lineRender;

	private Vector3[] positions;

	private float lastRefreshSec;

	private const float REFRESH_SEC = 0.05f;

	private float ballRadius;

	private void Start()
	{
		base.gameObject.layer = LayerMask.NameToLayer("Game");
		hitPoint = base.transform.Find("hitpoint").gameObject;
		hitPoint.transform.localScale = to.GetLocalScale() * 1.8f;
		startPoint = base.transform.Find("startpoint").gameObject;
		positions = new Vector3[vectorCount];
		lineRender = GetComponent<LineRenderer>();
		lineRender.positionCount = vectorCount;
		Keyframe startKey = new Keyframe(0f, 0.5f);
		Keyframe fullKey = new Keyframe(0.1f, 1f);
		// With vectorCount 6 the keys sit at 0, 0.1 and 0.2, so the width rises from 0.5 to full
		// over the first tenth of the line and stays full after that.
		Keyframe lastKey = new Keyframe(1f / (vectorCount - 1), 1f);
		lineRender.widthCurve = new AnimationCurve(startKey, fullKey, lastKey);
		RefreshFlash();
	}

	private void Update()
	{
		if (!to.CanHit() || PririTo.UnityUtils.IsNull(to))
		{
			to = null;
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		positions[0] = GetFromPoint();
		positions[vectorCount - 1] = GetToPos();
		if (TimeScaleStatic.inst.GetGameTime() - lastRefreshSec >= REFRESH_SEC)
		{
			lastRefreshSec = TimeScaleStatic.inst.GetGameTime();
			RefreshFlash();
			RefreshStartPoint();
			RefreshHitPoint();
			to.BeHit(eHitComType.Flash, atk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(GetToPos()));
		}
		startPoint.transform.position = from.position;
		hitPoint.transform.position = to.GetWorldPos();
		lineRender.SetPositions(positions);
	}

	private Vector3 GetToPos()
	{
		return to.GetWorldPos();
	}

	private Vector3 GetFromPoint()
	{
		return from.position;
	}

	private void RefreshFlash()
	{
		PutFlashNodeToPos(1, vectorCount - 1, GetFromPoint(), GetToPos());
		positions[0] = GetFromPoint();
		positions[vectorCount - 1] = GetToPos();
	}

	private void RefreshHitPoint()
	{
		hitPoint.transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f));
	}

	private void RefreshStartPoint()
	{
		startPoint.transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f));
	}

	private void PutFlashNodeToPos(int start, int end, Vector3 startPos, Vector3 endPos)
	{
		// Splits the span into end-start+1 steps. With start 1 and end 5 that is 5 steps, so
		// points 1 to 4 land at 1/5 to 4/5 of the way, each offset randomly by up to half a step.
		Vector3 step = (endPos - startPos) / (end - start + 1);
		int stepIndex = 1;
		float jitter = step.magnitude / 2f;
		for (int i = start; i < end; i++)
		{
			Vector2 insideUnitCircle = UnityEngine.Random.insideUnitCircle;
			positions[i] = startPos + stepIndex * step + new Vector3(insideUnitCircle.x, insideUnitCircle.y, startPos.z) * jitter;
			stepIndex++;
		}
	}
}
