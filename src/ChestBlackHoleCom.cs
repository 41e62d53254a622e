/*
 * A black hole that lasts three game seconds. On each physics step that a hittable other than the
 * plane stays in its trigger, it deals BlackHole damage of atk times the game delta time, at least
 * 1. The hit point given to BeHit lies on the line from the hole's center to the target, one
 * estimated radius short of the target's center. Enter and exit events keep enemyList up to date.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestBlackHoleCom : MonoBehaviour
{
    private float startTime;
    public float atk;
    private bool haveEnemyBeAttracted;

    private List<Vector3> distanceList;
    private List<IHitable> enemyList;

    private float duration = 3f;

    private void Start()
    {
        this.startTime = TimeScaleStatic.inst.GetGameTime();
        this.enemyList = new List<IHitable>();
        this.distanceList = new List<Vector3>();
    }

    void Update()
    {
        if (TimeScaleStatic.inst.GetGameTime() - this.startTime > this.duration)
        {
            Object.Destroy(this.gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Plane"))
        {
            return;
        }

        IHitable hitable = collision.GetComponent<IHitable>();
        if (hitable != null)
        {
            Vector3 centerPos =
                GamePanel.GetEffectLayerTransform().InverseTransformPoint(this.transform.position);
            Vector3 hitablePos = GamePanel.GetEffectLayerTransform().InverseTransformPoint(hitable.GetWorldPos());
            Rect hitableRect = hitable.GetGameObject().GetComponent<RectTransform>().rect;
            // Estimates the radius as half the mean of the rect's width and height: an 80 by 60
            // rect gives 35.
            float hitableRadius = (hitableRect.width + hitableRect.height) / 4;

            // Steps back from the target center toward the hole by that radius: with the center at
            // the origin, a target at (100, 0) and a radius of 35, the hit point is (65, 0).
            Vector3 targetPos = (Vector3.Distance(centerPos, hitablePos) - hitableRadius) *
                                (hitablePos - centerPos).normalized
                                + centerPos;

            hitable.BeHit(eHitComType.BlackHole,
                Mathf.Max(1, atk * TimeScaleStatic.inst.GetGameTimeDeltaTime()),
                targetPos
            );
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable hitable = collision.GetComponent<IHitable>();
        if (hitable != null && !this.enemyList.Contains(hitable))
        {
            this.enemyList.Add(hitable);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        IHitable hitable = collision.GetComponent<IHitable>();
        if (hitable != null && this.enemyList.Contains(hitable))
        {
            this.enemyList.Remove(hitable);
        }
    }
}
