/*
 * Base component for spawning pooled visual effects by name. CreateEffAt creates the pool the
 * first time a name is seen and spawns an instance. It places the instance under the given parent
 * at unit scale with the given local rotation and position, activates it and schedules it to
 * auto-destroy. ChangeEffectColor tints every particle system under a transform with the game
 * colour for an eColor.
 */
using PririTo;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EffectCom : MonoBehaviour {

    protected virtual void Awake()
    {

    }
    protected virtual void Start()
    {

    }
    protected virtual void Update()
    {

    }

    public bool HasPool(string name)
    {
        return PoolManager.inst.HasPool(name);
    }

    public Transform CreateEffAt(GameObject prefab, Transform parent, Vector3 point, Vector3 rotate, string name, float autoDestroySec, int max = -1)
    {
        Transform t = null;
        // prefab and max are used only when the named pool is created; later calls with the same
        // name reuse that pool and ignore them.
        if (!PoolManager.inst.HasPool(name))
        {
            PoolManager.inst.AddPool(name, prefab, max);
            t = PoolManager.inst.Spawn(name);
        }
        else
        {
            t = PoolManager.inst.Spawn(name);
        }

        // Parent is set first so the scale, rotation and position that follow are local to the new
        // parent.
        t.SetParent(parent);
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.Euler(rotate);

        GameObject go = t.gameObject;
        go.name = name;
        go.SetActive(true);
        go.transform.localPosition = point;
        AutoDestroyCom.AutoDestroy(t.gameObject, autoDestroySec);
        return t;
    }

    protected void ChangeEffectColor(Transform t, eColor c)
    {
        Color co = GameStatic.GetColor(c);
        ParticleSystem[] ps = t.GetComponentsInChildren<ParticleSystem>();
        // Sets the start colour on every particle system in the hierarchy, including nested ones.
        for (int i = 0; i < ps.Length; i++)
        {
            var main = ps[i].main;
            main.startColor = co;
        }
    }
}
