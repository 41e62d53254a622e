using UnityEngine;

/// <summary>
/// Takes its object away after duration seconds: back to its pool when a pool spawned it, else
/// destroyed.
/// </summary>
public class AutoDestroyCom : MonoBehaviour
{
    public float duration;
    private float elapsed;

    public static void AutoDestroy(GameObject go, float sec)
    {
        AutoDestroyCom com = go.GetMissingComponent<AutoDestroyCom>();
        com.Reset();
        com.duration = sec;
    }

    /// <summary>
    /// Starts the count again.
    /// </summary>
    public void Reset()
    {
        elapsed = 0;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < duration)
            return;
        if (PoolManager.inst.HasSpawned(transform))
            PoolManager.inst.Despawn(transform);
        else
            Destroy(gameObject);
    }
}
