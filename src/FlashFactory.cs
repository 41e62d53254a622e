/*
 * Creates a flash under a parent at zero local position and sets the source, target and damage on
 * a new FlashCom, before its Start needs them.
 */
using UnityEngine;

public class FlashFactory
{
	public FlashCom GetFlash(Transform parent, Transform weapon, IHitable hitable, float bulletAtk)
	{
		GameObject flash = Object.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "flash"));
		flash.transform.SetParent(parent);
		flash.transform.localScale = Vector3.one;
		flash.transform.localPosition = Vector3.zero;
		FlashCom flashCom = flash.AddComponent<FlashCom>();
		flashCom.from = weapon;
		flashCom.to = hitable;
		flashCom.atk = bulletAtk;
		return flashCom;
	}
}
