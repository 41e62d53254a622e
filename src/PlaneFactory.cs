using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PlaneFactory
{
    public List<PlaneData> planeDatas = new List<PlaneData>();
    /// <summary>
    /// Works on clones, so changes to planeDatas do not alter the shared proto data.
    /// </summary>
    public PlaneFactory()
    {
        List<PlaneData> temp = Mgr.protoMgr.GetData().m_PlaneData;
        for (int i = 0; i < temp.Count; i++)
        {
            planeDatas.Add(temp[i].Clone());
        }
    }

    /// <summary>
    /// An unknown id throws instead of returning null.
    /// </summary>
    private PlaneData GetPlaneDataById(int id)
    {
        PlaneData data = planeDatas.Find(p => p.Id == id);

        if (data == null)
            throw new Exception("not correct id!");

        return data;
    }


    public PlaneCom GetPlaneComById(int id,Transform root ,Vector3 localpos)
    {
        PlaneData data = GetPlaneDataById(id);
        PlaneModel planeModel = new PlaneModel(data);
        // Each call instantiates a new plane, with no pooling.
        GameObject prefab = MonoBehaviour.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, planeModel.GetPrefabName()));
        prefab.transform.SetParent(root);
        prefab.transform.localScale = Vector3.one;
        // The local position is applied after SetParent, so localpos is relative to root.
        prefab.transform.localPosition = localpos;
        PlaneCom comp = null;
        // Picks the component class from the plane type. The component is added only when the
        // prefab does not already have it.
        switch (planeModel.GetPlaneType())
        {
            case ePlaneType.Normal:
                comp = prefab.gameObject.GetMissingComponent<NormalPlaneCom>();
                break;
            case ePlaneType.Thunder:
                comp = prefab.gameObject.GetMissingComponent<ThunderPlaneCom>();
                break;
            case ePlaneType.Wheel:
                comp = prefab.gameObject.GetMissingComponent<WheelPlaneCom>();
                break;
            case ePlaneType.Bomb:
                comp = prefab.gameObject.GetMissingComponent<BombPlaneCom>();
                break;
            case ePlaneType.BlackHole:
                comp = prefab.gameObject.GetMissingComponent<BlackHolePlaneCom>();
                break;
            case ePlaneType.Blade:
                comp = prefab.gameObject.GetMissingComponent<BladePlaneCom>();
                break;
            case ePlaneType.Retinue:
                comp = prefab.gameObject.GetMissingComponent<RetinuePlaneCom>();
                break;
            case ePlaneType.EnergyBall:
                comp = prefab.gameObject.GetMissingComponent<EnergyBallPlaneCom>();
                break;
            case ePlaneType.White:
                comp = prefab.gameObject.GetMissingComponent<WhitePlaneCom>();
                break;
            case ePlaneType.Invincible:
                comp = prefab.gameObject.GetMissingComponent<InvinciblePlaneCom>();
                break;
            default:
                break;
        }
        comp.SetModel(planeModel);
        return comp;
    }

    public void Dispose()
    {
        // Clears only the cloned data. Planes that were already spawned are left alone.
        planeDatas.Clear();
    }
}
