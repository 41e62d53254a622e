using UnityEngine;

public class FlashFactory
{
	/// <summary>
	/// Builds a bolt from weapon to hitable; it destroys itself when the target can no longer be
	/// hit.
	/// </summary>
	public FlashCom GetFlash(Transform parent, Transform weapon, IHitable hitable, float bulletAtk)
	{
		GameObject gameObject = Object.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "flash"));
		gameObject.transform.SetParent(parent);
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		FlashCom flashCom = gameObject.AddComponent<FlashCom>();
		flashCom.from = weapon;
		flashCom.to = hitable;
		flashCom.atk = bulletAtk;
		return flashCom;
	}
}
