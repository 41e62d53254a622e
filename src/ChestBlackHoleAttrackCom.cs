/*
 * Pulls enemies inside its trigger toward its own position. Enter and exit events keep enemyList,
 * holding each hittable once. Trigger-stay events set haveEnemyBeAttracted. Once that flag is on,
 * Update drops entries that are gone or inactive and moves each remaining EnemyCom toward the
 * center on the object layer. Other hittables stay in the list but are not moved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChestBlackHoleAttrackCom : MonoBehaviour
{
    private float startTime;
    public float atk;
    private bool haveEnemyBeAttracted;

    private List<Vector3> distanceList;
    private List<IHitable> enemyList;

    private void Start()
    {
        this.startTime = TimeScaleStatic.inst.GetGameTime();
        this.enemyList = new List<IHitable>();
        this.distanceList = new List<Vector3>();
    }

    void Update()
    {

        if (this.haveEnemyBeAttracted)
        {
            for (int i = 0; i < this.enemyList.Count; i++)
            {
                // Dead or hidden enemies are dropped, and the index moves back so the next entry is
                // not skipped.
                if (this.enemyList[i].Equals(null) || this.enemyList[i].GetGameObject() == null ||
                    !this.enemyList[i].GetGameObject().activeSelf)
                {
                    this.enemyList.RemoveAt(i);
                    i--;
                    continue;
                }

                if (this.enemyList[i] is EnemyCom)
                {
                    // Converts this object's world position into object-layer space, so it can be
                    // compared with the enemy's local position.
                    Vector3 vec = GamePanel.GetObjectLayerTransform().InverseTransformPoint(this.transform.position)
                                  - this.enemyList[i].GetLocalPos();
                    // Beyond 50 units the step is Screen.width * 0.75 / distance per frame, so
                    // farther enemies move less: with a 1080-wide screen, an enemy 200 units away
                    // moves 4.05 units.
                    if (vec.magnitude >= 50)
                    {
                        this.enemyList[i].GetGameObject().transform.localPosition += vec.normalized *
                            UnityEngine.Screen.width * 0.75f / vec.magnitude;
                    }
                    else if (vec.magnitude < 50 && vec.magnitude >= 10)
                    {
                        // Between 10 and 50 units the pull is a fixed 5 units per frame, and under
                        // 10 units the enemy is left in place; neither step is scaled by delta
                        // time.
                        this.enemyList[i].GetGameObject().transform.localPosition += vec.normalized * 5;
                    }
                }
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // The plane's own collider is ignored, so touching the player never changes the pull flag.
        if (collision.CompareTag("Plane"))
        {
            return;
        }

        IHitable hitable = collision.GetComponent<IHitable>();
        if (hitable != null)
        {
            haveEnemyBeAttracted = true;
            
        }
        else
        {
            
            // A non-hittable overlap switches the pull off only when no tracked hittable is left.
            haveEnemyBeAttracted = this.enemyList.Count > 0;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable hitable = collision.GetComponent<IHitable>();
        // The Contains check keeps one entry per hittable, even if it enters again before its exit
        // is seen.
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
