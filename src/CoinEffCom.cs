using System;
using System.Collections.Generic;
using PririTo;
using UnityEngine;

/// <summary>
/// The coin burst: coins spring out around where they stand, then fly up to the coin counter at
/// the top left of the screen and go back to their pool.
/// </summary>
public class CoinEffCom : MonoBehaviour
{
    const float BOOM_SEC = 0.3f;
    const float FLY_SEC = 0.6f;
    static readonly Vector3 COUNTER_POS = new Vector3(-260, 590, 0);

    private Bezier boom;
    private Bezier fly;
    private float flyHeight;
    private float elapsed;
    private Action onArrive;

    /// <summary>
    /// boomRadius bounds the burst; flyHeight bows the flight. cb runs once every coin has arrived.
    /// </summary>
    public static void BoomAndFlyTo(List<GameObject> coins, float boomRadius, float flyHeight, Action cb)
    {
        if (coins.Count == 0)
        {
            cb?.Invoke();
            return;
        }
        int left = coins.Count;
        foreach (GameObject coin in coins)
        {
            CoinEffCom eff = coin.GetMissingComponent<CoinEffCom>();
            Vector3 from = coin.transform.localPosition;
            Vector3 to = from + (Vector3)(UnityEngine.Random.insideUnitCircle * boomRadius);
            eff.boom = new Bezier(from, to, (from + to) / 2, BOOM_SEC);
            eff.fly = null;
            eff.flyHeight = flyHeight;
            eff.elapsed = 0;
            eff.onArrive = () =>
            {
                left--;
                if (left == 0)
                    cb?.Invoke();
            };
        }
    }

    void Update()
    {
        if (onArrive == null)
            return;
        elapsed += Time.deltaTime;
        if (fly == null)
        {
            transform.localPosition = boom.GetPointAt(elapsed);
            if (elapsed < BOOM_SEC)
                return;
            Vector3 from = transform.localPosition;
            Vector3 to = transform.parent.InverseTransformPoint(transform.root.TransformPoint(COUNTER_POS));
            fly = new Bezier(from, to, (from + to) / 2 + Vector3.right * flyHeight, FLY_SEC);
            elapsed = 0;
        }
        transform.localPosition = fly.GetPointAt(elapsed);
        if (elapsed < FLY_SEC)
            return;
        Action cb = onArrive;
        onArrive = null;
        GamePool.Unspawn(transform, name);
        cb();
    }
}
