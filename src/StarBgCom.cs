/*
 * Moves a background opposite to touch drags, but only while a chapter is in a play state. Each
 * OnTouch event sets a clamped destination, and Update eases the local position toward it. The
 * listener added in Start is removed in OnDestroy.
 */
using UnityEngine;

public class StarBgCom : MonoBehaviour
{
    Vector3 destination;

    Vector2 pos;

    void Start()
    {
        destination = new Vector3();
        pos = new Vector2();
        EvtDispatcher.AddListener(Events.OnTouch, MoveStarBg);
    }

    void Update()
    {
        // Eases 20% of the gap per frame and snaps once within 0.1 units. Assigning the Vector2
        // pos sets z to 0.
        if ((transform.localPosition - destination).magnitude > 0.1f)
        {
            pos.x = Mathf.Lerp(transform.localPosition.x, destination.x, 0.2f);
            pos.y = Mathf.Lerp(transform.localPosition.y, destination.y, 0.2f);
            transform.localPosition = pos;
        }
        else
        {
            transform.localPosition = destination;
        }
    }

    void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnTouch, MoveStarBg);
    }

    void MoveStarBg(params object[] args)
    {
        if (!JudgeCurrentState())
        {
            return;
        }

        // The drag delta is divided by screen size and scaled by half the screen, taken as an
        // integer. Example: a 100-unit drag right on a 1000-wide screen gives -0.1 * 500, so the
        // destination moves 50 units left. It is measured from the current position, not the
        // previous destination, and is kept within half a screen of the centre.
        Vector2 delta = (Vector2)args[0];
        float x = -delta.x / Screen.width;
        float y = -delta.y / Screen.height;
        destination.x = Mathf.Clamp(Screen.width / 2 * x + transform.localPosition.x, -Screen.width / 2, Screen.width / 2);
        destination.y = Mathf.Clamp(Screen.height / 2 * y + transform.localPosition.y, -Screen.height / 2, Screen.height / 2);
    }

    /// <summary>
    /// Returns true only when a chapter component exists and its current state is one of the
    /// start-game states. A normal chapter is checked in preference to an endless one when both
    /// exist.
    /// </summary>
    bool JudgeCurrentState()
    {
        GamePanel gp = Mgr.uiMgr.Get<GamePanel>();

        ChapterCom com = gp.chapterCom;
        EndlessChapterCom endlessCom = gp.endlessChapterCom;
        if (com == null && endlessCom == null)
        {
            return false;
        }

        if (com != null)
        {
            BaseState state = com.GetCurrentState();

            if (!(state is ChapterStartGameState || state is RewardChapterStartGameState || state is BossChapterStartGameState))
            {
                return false;
            }
        }
        else if (endlessCom != null)
        {
            BaseState state = endlessCom.GetCurrentState();

            if (!(state is EndlessChapterStartGameState))
            {
                return false;
            }
        }

        return true;
    }
}
