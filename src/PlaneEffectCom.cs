/*
 * Plays the plane's visual effects. One trail particle system is kept on the effect layer and
 * moved each frame to trailPos, and there are one-shot blast, colour-change and fire-skill
 * effects. Prefabs are loaded on first use and cached. InitTrailEff must run before the trail
 * follows the plane or ChangeSkin can recolour it.
 */
using System;
using UnityEngine;

public class PlaneEffectCom : EffectCom
{
	private GameObject fireSkillPrefab;

	private GameObject changeColorPrefab;

	private GameObject trailPrefab;

	private const string TRAIL_NAME = "trailEff";

	private Transform trailParent;

	public Transform trailPos;

	private ParticleSystem trailEff;

	private Transform prefabTrans;

	public GameObject PlayTrailEffPrefab(Vector3 p, Transform t)
	{
		if (trailPrefab == null)
		{
			trailPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, TRAIL_NAME);
		}
		if (prefabTrans == null)
		{
			// Created only once, so later calls return the existing trail and ignore the position
			// and parent passed in.
			prefabTrans = CreateEffAt(trailPrefab, t, p, Vector3.zero, TRAIL_NAME, 0f, -1);
		}
		return prefabTrans.gameObject;
	}

	public void InitTrailEff(Transform trailTrans)
	{
		trailPos = trailTrans;
		trailParent = GamePanel.GetEffectLayerTransform();
		GameObject trail = PlayTrailEffPrefab(trailPos.localPosition, trailParent);
		trailEff = trail.GetComponent<ParticleSystem>();
	}

	protected override void Update()
	{
		base.Update();
		if (trailEff != null)
		{
			// The world position is copied each frame because the trail lives on the effect layer,
			// not under the plane.
			trailEff.transform.position = trailPos.position;
		}
	}

	public void ChangeSkin(eColor eC)
	{
		Color color = GameStatic.GetColor(eC);
		if (trailEff != null)
		{
			// Recolours the start colour of the trail and of every particle system under it.
			ParticleSystem[] particleSystems = trailEff.transform.GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < particleSystems.Length; i++)
			{
				ParticleSystem.MainModule main = particleSystems[i].main;
				main.startColor = color;
			}
		}
	}

	public void PlayBlastEff(Vector3 p, Transform t, eColor c)
	{
		Debug.Log("Play Blast Effect");
		string randPowfulBlastEffName = EffectNameStatic.GetRandPowfulBlastEffName();
		GameObject effPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, randPowfulBlastEffName);
		CreateEffAt(effPrefab, t, p, Vector3.zero, randPowfulBlastEffName, 5f, -1);
	}

	public void PlayChangeColorEff(eColor c)
	{
		if (changeColorPrefab == null)
		{
			changeColorPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, "changeColorEff");
		}
		GameObject effect = UnityEngine.Object.Instantiate(changeColorPrefab);
		effect.transform.SetParent(base.transform);
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localScale = Vector3.one;
		// Colour-change and fire-skill effects are removed after one second.
		AutoDestroyCom.AutoDestroy(effect, 1f);
		ChangeEffectColor(effect.transform, c);
	}

	public void PlayFireSkillEff()
	{
		if (fireSkillPrefab == null)
		{
			fireSkillPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, "fireSkillEff");
		}
		GameObject effect = UnityEngine.Object.Instantiate(fireSkillPrefab);
		effect.transform.SetParent(base.transform);
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localScale = Vector3.one;
		AutoDestroyCom.AutoDestroy(effect, 1f);
	}

	public void Dispose()
	{
	}
}
