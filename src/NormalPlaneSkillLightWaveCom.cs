/*
 * Moves a light wave straight along its direction on each unpaused frame, at speed units per
 * second of game time, keeps it facing the way it travels, and damages each hittable it touches.
 */
using System.Collections.Generic;
using UnityEngine;

public class NormalPlaneSkillLightWaveCom : MonoBehaviour
{
    public Vector3 dir;
    public float atk;
    public float speed;
    /// <summary>
    /// Holds every target already damaged; it is never cleared, so it covers the wave's whole life.
    /// </summary>
    private List<IHitable> targets = new List<IHitable>();

    public void Init(Vector3 d, float a, float s)
    {
        dir = d;
        atk = a;
        speed = s;
    }

    private void Update()
    {
        if (TimeScaleStatic.IsGamePause())
            return;
        // Direction is normalized here, so speed alone sets the distance per second.
        transform.localPosition += dir.normalized * speed * TimeScaleStatic.inst.GetGameTimeDeltaTime();
        transform.up = dir.normalized;
    }

    /// <summary>
    /// 光波不会重复对一个目标造成伤害
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable hit = collision.GetComponent<IHitable>();

        if (hit != null)
        {
            if (!targets.Contains(hit))
            {
                targets.Add(hit);
                // The hit point is the target's world position converted into the effect layer's
                // local space.
                hit.BeHit(eHitComType.LightWave, atk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(hit.GetWorldPos()));
            }
        }
    }
}
