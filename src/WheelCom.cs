/*
 * Moves a wheel out to a point and back. Init sets the target point and the start transform, and
 * StartMove begins the outward leg. Update eases toward arrivePos, then back to startPoint,
 * snapping into place within 20 units. On return it sets stopSkill and deactivates itself; Start
 * hands atk to the collider component that deals the damage.
 */
using UnityEngine;

public class WheelCom : MonoBehaviour
{
    public WheelColliderCom wheelLeft;
    public WheelColliderCom wheelRight;
    public float atk;

    private enum WheelMoveState
    {
        None,
        Go,
        Back,
    };

    public WheelColliderCom wheel;
    private bool canMove;
    private Vector3 arrivePos;
    private Transform startPoint;
    private float duration;
    public bool stopSkill;
    private float speedRate;
    private WheelMoveState wheelState;

    private void Start()
    {
        // Only the wheel field receives atk here.
        wheel.atk = atk;
    }

    /// <summary>
    /// 从起始点出发 到达arrivePos并返回所用时间
    /// </summary>
    /// <param name="a">到达点</param>
    /// <param name="s">起始点</param>
    /// <param name="t">时间</param>
    public void Init(Vector3 a, Transform s, float t)
    {
        arrivePos = a;
        startPoint = s;
        duration = t;
        // Starting lerp fraction for the return leg; Update raises it each frame.
        speedRate = 0.05f;
    }

    private void Update()
    {
        //当距离event的顶点小于一定距离时 停止移动直接吧位置强制设置为顶点的坐标
        //当距离起始点小于20时 停止移动直接吧位置强制设置为起始点的坐标
        if (canMove)
        {
            Vector3 pos = transform.localPosition;
            if (wheelState == WheelMoveState.Go)
            {
                if (Vector3.Distance(pos, arrivePos) > 20f)
                {
                    // Covers 2% of the remaining distance per frame, scaled by the game time
                    // scale: 1000 units away at scale 1 moves 20, leaving 980, so the wheel slows
                    // as it nears.
                    pos = Vector3.Lerp(pos, arrivePos, 0.02f * TimeScaleStatic.inst.GetGameTimeScale());

                    transform.localPosition = pos;
                }
                else
                {
                    transform.localPosition = arrivePos;
                    wheelState = WheelMoveState.Back;
                }
            }
            else if (wheelState == WheelMoveState.Back)
            {
                if (Vector3.Distance(pos, startPoint.localPosition) > 20f)
                {
                    // The fraction grows by 0.005 each frame (5%, 5.5%, 6%...), so the return
                    // closes a growing share of the remaining distance each frame.
                    pos = Vector3.Lerp(pos, startPoint.localPosition, speedRate * TimeScaleStatic.inst.GetGameTimeScale());
                    transform.localPosition = pos;
                    speedRate += 0.005f;
                }
                else
                {
                    transform.localPosition = startPoint.localPosition;
                    wheelState = WheelMoveState.None;
                    canMove = false;
                    stopSkill = true;
                    // Deactivating also stops Update until the object is enabled again.
                    this.gameObject.SetActive(false);
                }
            }
        }
    }

    public void StartMove()
    {
        canMove = true;
        // Both are needed: canMove gates Update and the state picks the outward leg.
        wheelState = WheelMoveState.Go;
    }
}
