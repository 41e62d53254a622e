/*
 * An explosion area that lasts duration game seconds and deals Explode hits of atk to hittables
 * staying in its trigger. The static CURRENT_INSTANCE lets only one explosion deal damage at a
 * time. The first instance whose trigger meets a hittable claims the slot, and the stay handler of
 * every other instance returns early.
 */
using UnityEngine;

public class ChestExplodeCom : MonoBehaviour
{
    private float startTime;
    public float duration = 3f;
    public float atk;

    public static ChestExplodeCom CURRENT_INSTANCE = null;

    private void Start()
    {
        this.startTime = TimeScaleStatic.inst.GetGameTime();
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
        IHitable hitable = collision.GetComponent<IHitable>();
        // Instances that have not claimed the slot return here, even when the overlapping object
        // is hittable.
        if (CURRENT_INSTANCE != this)
        {
            return;
        }
        if (hitable != null)
        {
            Vector3 centerPos =
                GamePanel.GetEffectLayerTransform().InverseTransformPoint(this.transform.position);
            Vector3 hitablePos = GamePanel.GetEffectLayerTransform().InverseTransformPoint(hitable.GetWorldPos());
            Rect hitableRect = hitable.GetGameObject().GetComponent<RectTransform>().rect;
            float hitableRadius = (hitableRect.width + hitableRect.height) / 4;

            // Same hit point as the black hole: the target center moved toward the blast center by
            // half the mean of the target's width and height.
            Vector3 targetPos = (Vector3.Distance(centerPos, hitablePos) - hitableRadius) *
                                (hitablePos - centerPos).normalized
                                + centerPos;

            hitable.BeHit(eHitComType.Explode,
                atk,
                targetPos
            );
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable hitable = collision.GetComponent<IHitable>();

        if (hitable != null)
        {
            // A destroyed instance compares equal to null under Unity's overloaded equality, so a
            // new explosion can claim the slot once the previous one is gone.
            if (CURRENT_INSTANCE == null)
            {
                CURRENT_INSTANCE = this;
            }
        }
    }
}
