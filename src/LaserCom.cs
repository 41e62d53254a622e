/*
 * Damages each hittable it overlaps on every physics step, with damage falling linearly from atk
 * at Init to zero after skillCd seconds of game time.
 */
using UnityEngine;

public class LaserCom : MonoBehaviour
{
    private float atk;

    private float hitAtk;

    private float skillCd;

    private float startTime;

    public void Init(float a, float scd)
    {
        atk = a;
        hitAtk = a;
        skillCd = scd;
        startTime = TimeScaleStatic.inst.GetGameTime();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        IHitable target = collision.GetComponent<IHitable>();
        if (target != null)
        {
            // For example, with atk 10 and skillCd 5, a hit 2 s in deals 10 - 2/5*10 = 6; the
            // clamp keeps later hits at 0.
            hitAtk = atk - (TimeScaleStatic.inst.GetGameTime() - startTime) / skillCd * atk;
            hitAtk = Mathf.Clamp(hitAtk, 0f, atk);
            target.BeHit(eHitComType.Laser, hitAtk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(target.GetWorldPos()));
        }
    }
}
