/*
 * Controls the player plane while it flies and attacks. Enter subscribes to touch events, enables
 * flight and the plane's collider, and records the start positions. Each touch value is added to
 * the destination, which is clamped to the play area, and each touch event raises the game time
 * scale. After more than 0.5 of game time with no touch, the scale drains again. Each unpaused
 * frame the plane turns and then eases halfway toward the destination. Exit removes the listeners
 * that Enter added.
 */
using PririTo;
using UnityEngine;

public class PlaneFlyAndAtkState : BaseState
{
    private PlaneCom plane;

    private Vector2 destin;
    private Vector3 startMovePos;
    private float onTouchTime;
    private float lastTouchTime;

    /// <summary>
    /// Half extents of the play area, in the object layer's local space. A value of 0 means they
    /// are not yet computed, and Clamp fills them in on its first call.
    /// </summary>
    private float rTX;
    private float rTY;

    /// <summary>
    /// The position at the last heading update. Without a target, the plane faces the way it moved
    /// from here.
    /// </summary>
    Vector3 lastPos = Vector3.zero;


    public PlaneFlyAndAtkState(PlaneCom p)
    {
        plane = p;
    }

    public override void Enter()
    {
        InitEvent();
        InitData();
        plane.CanFly = true;
        plane.GetComponentInChildren<Collider2D>().enabled = true;

        lastPos = plane.transform.localPosition;
    }

    void InitEvent()
    {
        EvtDispatcher.AddListener(Events.OnTouchStart, OnTouchStart);
        EvtDispatcher.AddListener(Events.OnTouch, OnTouch);
    }
    void InitData()
    {
        startMovePos = plane.transform.localPosition;
        destin = startMovePos;
    }
    public override void Execute()
    {

        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }

        RefreshRot();

        RefreshPos();
        SlowDownGame();
    }

    //松手超过0.5秒后游戏时间逐渐减慢
    void SlowDownGame()
    {
        if (MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - lastTouchTime > 0.5f)
        {
            // The scale drops by 0.02 per frame down to a floor of 0.02, so going from 1 to the
            // floor takes 49 frames.
            MonoSingleton<TimeScaleStatic>.inst.SetGameTimeScale(Mathf.Clamp(MonoSingleton<TimeScaleStatic>.inst.GetGameTimeScale() - 0.02f, 0.02f, 1f));
        }
    }

    void RefreshPos()
    {
        // Each frame halves the remaining gap, so a gap of 100 becomes 50 and then 25.
        plane.transform.localPosition = Vector3.Lerp(plane.transform.localPosition, destin, 0.5f);
    }

    void RefreshRot()
    {
        if (plane.GetMainTarget().NotNull() && plane.GetMainTarget().CanHit())
        {
            plane.transform.up = (plane.GetMainTarget().GetLocalPos() - plane.transform.localPosition).normalized;
        }
        else
        {
            // The heading only changes after more than 5 units of travel, so small movements do
            // not spin the plane.
            if (Vector2.Distance(lastPos, plane.transform.localPosition) > 5)
            {
                plane.transform.up = (plane.transform.localPosition - lastPos).normalized;
                lastPos = plane.transform.localPosition;
            }
        }
    }

    void OnTouchStart(params object[] args)
    {

        startMovePos = plane.transform.localPosition;

        lastTouchTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
        onTouchTime = 0;
    }

    void OnTouch(params object[] args)
    {
        if (plane.CanFly)
        {
            Vector2 pos = (Vector2)args[0];

            // The touch value is added to the previous destination, not to the plane's position.
            // For example, a destination of (10,0) plus (3,4) gives (13,4), before clamping.
            destin = Clamp(pos + destin);


            onTouchTime += MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - lastTouchTime;
            lastTouchTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();

            SetGameTimeScale();
        }

    }

    void SetGameTimeScale()
    {
        // Each touch event adds 0.05 to the scale, capped at 1.
        MonoSingleton<TimeScaleStatic>.inst.SetGameTimeScale(Mathf.Clamp(MonoSingleton<TimeScaleStatic>.inst.GetGameTimeScale() + 0.05f, 0.05f, 1f));
    }

    public Vector3 Clamp(Vector2 localPos)
    {

        if (rTX == 0 || rTY == 0)
        {
            GamePanel gamePanel = Mgr.uiMgr.Get<GamePanel>();
            Vector3 localRT = gamePanel.m_panel.objectLyr.InverseTransformPoint(gamePanel.m_panel.rTAnchor.position);
            rTX = localRT.x;
            rTY = localRT.y;
        }

        localPos.x = Mathf.Clamp(localPos.x, -rTX, rTX);
        localPos.y = Mathf.Clamp(localPos.y, -rTY, rTY);

        // Raises 0 when inside, 1 on the top or bottom edge only, -1 on a side edge only, and -2
        // in a corner. Exact comparison works because Mathf.Clamp returns the bound itself.
        if (localPos.x == -rTX || localPos.x == rTX)
        {
            if (localPos.y == -rTY || localPos.y == rTY)
            {
                EvtDispatcher.Trigger(Events.OnStopMoveDirection, -2);
            }
            else
            {
                EvtDispatcher.Trigger(Events.OnStopMoveDirection, -1);
            }
        }
        else
        {
            if (localPos.y == -rTY || localPos.y == rTY)
            {
                EvtDispatcher.Trigger(Events.OnStopMoveDirection, 1);
            }
            else
            {
                EvtDispatcher.Trigger(Events.OnStopMoveDirection, 0);
            }

        }
        return localPos;
    }

    public override void Exit()
    {
        EvtDispatcher.RemoveListener(Events.OnTouchStart, OnTouchStart);
        EvtDispatcher.RemoveListener(Events.OnTouch, OnTouch);
    }
}
