/*
 * Plays the hit and explosion effects for an enemy and makes the enemy wobble briefly after a hit.
 * Effect prefabs are loaded from Resources into a dictionary keyed by effect name, but only when
 * no pool exists for that name. PlayBeHitEffect counts each hit, and Update spends those counts by
 * switching the object's scale between 1 and 0.9 while the last hit is recent.
 */
using System.Collections.Generic;
using UnityEngine;
using PririTo;
using DG.Tweening;

public class EnemyEffectCom : EffectCom
{
    public bool canBeHitScale = true;
    private float lastBeHitTime;
	private float lastChangeScaleTime;
    private int beHitCount;

    /// <summary>
    /// Prefab cache keyed by effect name, so each prefab is loaded from Resources at most once for
    /// this component.
    /// </summary>
    Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public void PlayBeHitEffect(Vector3 p, Transform t, eColor c)
    {
        string effName = EffectNameStatic.GetRandBeHitEffName();

        GameObject prefab = null;
        // When a pool exists for the name, the dictionary is skipped and prefab stays null.
        if (!HasPool(effName) && !prefabs.TryGetValue(effName, out prefab))
        {
            prefabs.Add(effName, Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, effName));
            prefab = prefabs[effName];
        }
        Transform eff = CreateEffAt(prefab, t, p, Vector3.zero, effName, 5, 5);

        // Walks the effect's hierarchy and sets the start colour of every particle system to the
        // enemy's colour.
        eff.gameObject.IterateGameObject((g) =>
        {
            if (g.GetComponent<ParticleSystem>() != null)
            {
                var main = g.GetComponent<ParticleSystem>().main;

                main.startColor = GameStatic.GetColor(c);
            }
        });

        AutoDestroyCom autoDestroy = eff.gameObject.GetMissingComponent<AutoDestroyCom>();
		// Reset before the duration is set, because the effect object may be a reused one that
		// already carries an AutoDestroyCom.
		autoDestroy.Reset();
        autoDestroy.duration = 0.5f;

		lastBeHitTime = TimeScaleStatic.inst.GetEnemyTime();
        beHitCount++;
    }

	public Transform PlayBlastPrefab(Vector3 p, Transform t, eColor c, eEnemyType et)
	{
		string effName = string.Empty;

		// Bosses and elites get a powerful blast, normal and group enemies a normal blast, and
		// small enemies a light one.
		if (et == eEnemyType.Boss1 || et == eEnemyType.Boss2 || et == eEnemyType.Elite)
		{
			effName = EffectNameStatic.GetRandPowfulBlastEffName();
		}
		else if (et == eEnemyType.Normal || et == eEnemyType.Group1 || et == eEnemyType.Group2)
		{
			effName = EffectNameStatic.GetRandNormalBlastEffName();
		}
		else if (et == eEnemyType.Small)
		{
			effName = EffectNameStatic.GetRandLightBlastEffName();
		}

		GameObject prefab = null;
		if (!HasPool(effName) && !prefabs.TryGetValue(effName, out prefab))
		{
			prefabs.Add(effName, Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, effName));
			prefab = prefabs[effName];
		}
		Transform eff = CreateEffAt(prefab, t, p, Vector3.zero, effName, 5, -1);
		ChangeEffectColor(eff, c);

        return eff;
	}

    protected override void Update()
    {
        base.Update();

        if(canBeHitScale)
        {
			// Each pending hit buys one scale switch, at most one per 0.05 of enemy time, and only
			// within 0.15 of the last hit; when the count reaches zero or the window closes, the
			// next frame restores scale 1 and clears the count.
			if (beHitCount > 0 && TimeScaleStatic.inst.GetEnemyTime() - lastBeHitTime < 0.15f)
			{
				if (TimeScaleStatic.inst.GetEnemyTime() - lastChangeScaleTime > 0.05f)
				{
					beHitCount--;
					lastChangeScaleTime = TimeScaleStatic.inst.GetEnemyTime();
					gameObject.transform.localScale = gameObject.transform.localScale == Vector3.one ? new Vector3(0.9f, 0.9f, 0.9f) : Vector3.one;
				}
			}
			else
			{
				beHitCount = 0;
				gameObject.transform.localScale = Vector3.one;
			}
        }
    }
}
