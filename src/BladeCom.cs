/*
 * Holds two blade colliders and copies atk to them in Start, so atk must be set before then. Each
 * frame it moves its parent to the plane's local position so the blades follow the plane.
 */
using UnityEngine;

public class BladeCom : MonoBehaviour
{
    public Transform blade1;

    public Transform blade2;

    private BladeColliderCom blade1Collider;

    private BladeColliderCom blade2Collider;

    public Transform plane;

    public float atk;

    private void Awake()
    {
        blade1Collider = blade1.GetComponentInChildren<BladeColliderCom>();
        blade2Collider = blade2.GetComponentInChildren<BladeColliderCom>();
    }

    private void Start()
    {
        blade1Collider.atk = atk;
        blade2Collider.atk = atk;
    }

    private void Update()
    {
        transform.parent.localPosition = plane.localPosition;
    }
}
