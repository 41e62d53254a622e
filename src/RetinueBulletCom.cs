/*
 * Moves a pooled bullet along its direction at speed per second of game time while the game is
 * unpaused. It damages any hittable target that can be hit, reporting the bullet's own position in
 * effect-layer space.
 */
using PririTo;
using UnityEngine;

public class RetinueBulletCom : MonoBehaviour
{
    public Vector3 direction;
    public float speed;
    public float bulletAtk;

    private void Start()
    {

    }

    private void Update()
    {
        if (TimeScaleStatic.IsGamePause())
            return;
        transform.localPosition += direction * speed * TimeScaleStatic.inst.GetGameTimeDeltaTime();
        transform.up = direction;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable target = collision.GetComponent<IHitable>();
        if (target != null)
        {
            if (target.CanHit())
            {
                target.BeHit(eHitComType.Bullet, bulletAtk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(transform.position));
            }
        }
    }
}
