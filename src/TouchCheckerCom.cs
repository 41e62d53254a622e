using UnityEngine;

/// <summary>
/// Turns mouse or touch input into touch-start, per-frame drag-delta and touch-end events, ignoring
/// presses and drags over UI colliders.
/// </summary>
public class TouchCheckerCom : MonoBehaviour
{
    RectTransform rectTrans;

    Vector2 touchPos;
    Vector2 lastTouch;

    Camera cam;

    void Start()
    {
        rectTrans = GetComponent<RectTransform>();
        if (Mgr.uiMgr != null)
        {
            cam = Mgr.uiMgr.GetUICam();
        }
    }

    void Update()
    {
        if (cam != null)
        {
            RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, float.MaxValue, LayerMask.GetMask("UI"));
            // Input over a UI collider raises no event but the release. A press there still sets
            // lastTouch, so a drag that leaves the UI sends its own change, not one from an earlier
            // touch.
            if (hit.collider != null && !Input.GetMouseButtonUp(0))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTrans, Input.mousePosition, cam, out lastTouch);
                }
                return;
            }

            if (Input.GetMouseButtonUp(0))
            {
                EvtDispatcher.Trigger(Events.OnTouchEnd);
            }
            else if (Input.GetMouseButtonDown(0))
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTrans, Input.mousePosition, cam, out touchPos);
                EvtDispatcher.Trigger(Events.OnTouchStart, touchPos);
                lastTouch = touchPos;
            }
            else if (Input.GetMouseButton(0))
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTrans, Input.mousePosition, cam, out touchPos);
                // The drag is sent as the change since the last frame, which StarBgCom uses as its
                // move delta.
                EvtDispatcher.Trigger(Events.OnTouch, touchPos - lastTouch);
                lastTouch = touchPos;
            }
        }
    }
}
