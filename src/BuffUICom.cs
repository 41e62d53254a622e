/*
 * Spawns countdown icons for active skills under skillParent. Prefabs are loaded in Start,
 * AddSkillUI picks one by name and hands it the duration and a finish callback, and FinishSkill
 * hides, destroys and forgets the icon when that callback fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffUICom : MonoBehaviour {

    GameObject prefabExplodeUI;
    GameObject prefabSlowDownUI;
    GameObject prefabFireUpUI;
    GameObject prefabAllColorUI;
    List<SkillUICom> skillUIList;

    public Transform skillParent;

	void Start () {
        InitPrefab();
        // The list is created in Start, so AddSkillUI called before Start would add to a null
        // list.
        skillUIList = new List<SkillUICom>();
	}
    void InitPrefab()
    {
        prefabExplodeUI = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "skillUIExplode");
        prefabSlowDownUI = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "skillUISlowDown");
        prefabFireUpUI = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "skillUIFireUp");
        prefabAllColorUI = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "skillUIAllColor");
    }
    

    /// <summary>
    /// Unknown names leave prefab null, so Instantiate fails.
    /// </summary>
    public void AddSkillUI(string name,float duration)
    {
        GameObject prefab = null;
        switch (name)
        {
            case "skillUIExplode":
                prefab = prefabExplodeUI;
                break;
            case "skillUISlowDown":
                prefab = prefabSlowDownUI;
                break;
            case "skillUIFireUp":
                prefab = prefabFireUpUI;
                break;
            case "skillUIAllColor":
                prefab = prefabAllColorUI;
                break;
            default:
                break;
        }
        GameObject skillUI = GameObject.Instantiate(prefab);
        // Assigning parent directly keeps the icon's world position, rotation and scale.
        skillUI.transform.parent = skillParent;
        skillUI.Reset();
        SkillUICom skillCom = skillUI.GetComponent<SkillUICom>();
        skillCom.duration = duration;
        // The icon passes itself back when its time runs out, which routes its removal through
        // FinishSkill.
        skillCom.finishSkill = FinishSkill;
        skillUIList.Add(skillCom);
    }
    void FinishSkill(SkillUICom skillCom)
    {
        // Deactivating first hides the icon at once, since Destroy only takes effect at the end of
        // the frame.
        skillCom.gameObject.SetActive(false);
        GameObject.Destroy(skillCom.gameObject);
        skillUIList.Remove(skillCom);
    }
}
