/*
 * Damages any hittable collider it touches with the blade attack, placing the hit at the target's
 * position in effect-layer space.
 */
using UnityEngine;

public class BladeColliderCom : MonoBehaviour
{
    public float atk;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable target = collision.GetComponent<IHitable>();
        if (target != null)
        {
            target.BeHit(eHitComType.Blade, atk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(target.GetWorldPos()));
        }
    }
}
