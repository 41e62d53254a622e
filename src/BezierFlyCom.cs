using System;
using UnityEngine;

/// <summary>
/// Flies its object in local space along a curve that bows to one side by height, after a delay.
/// </summary>
public class BezierFlyCom : MonoBehaviour
{
    public bool autoDestroy = true;

    private Bezier path;
    private float flySec;
    private float delay;
    private float elapsed;
    private bool flying;
    private bool disableOnFinish;
    private Action<Transform> destroyAction;

    /// <summary>
    /// Drops the flight under way, if any.
    /// </summary>
    public void Reset()
    {
        flying = false;
        path = null;
        destroyAction = null;
    }

    public void LocalFlyTo(float delay, Vector3 to, float sec, float height, bool disableOnFinish = false, Action<Transform> destroyAction = null)
    {
        Vector3 from = transform.localPosition;
        Vector3 side = Vector3.Cross(to - from, Vector3.forward).normalized;
        path = new Bezier(from, to, (from + to) / 2 + side * height, sec);
        flySec = sec;
        this.delay = delay;
        this.disableOnFinish = disableOnFinish;
        this.destroyAction = destroyAction;
        elapsed = 0;
        flying = true;
    }

    /// <summary>
    /// At the end: the object is deactivated when asked, destroyAction gets it, and autoDestroy
    /// destroys it.
    /// </summary>
    void Update()
    {
        if (!flying)
            return;
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        elapsed += Time.deltaTime;
        transform.localPosition = path.GetPointAt(elapsed);
        if (elapsed < flySec)
            return;
        flying = false;
        Action<Transform> cb = destroyAction;
        destroyAction = null;
        if (disableOnFinish)
            gameObject.SetActive(false);
        cb?.Invoke(transform);
        if (autoDestroy)
            Destroy(gameObject);
    }
}
