/*
 * Builds player planes the same way EnemyFactory builds enemies. The constructor copies every
 * PlaneData from the prototype manager through Clone into planeDatas. GetPlaneComById looks up an
 * id there, wraps the data in a PlaneModel, instantiates that model's prefab under root at
 * localpos, and attaches the component class chosen by plane type before giving it the model.
 * Dispose clears the list, so any later lookup throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PlaneFactory
{
    /// <summary>
    /// This list is public and mutable, so code outside the factory can change or clear the list
    /// that lookups read.
    /// </summary>
    public List<PlaneData> planeDatas = new List<PlaneData>();
    public PlaneFactory()
    {
        List<PlaneData> protoPlaneDatas = Mgr.protoMgr.GetData().m_PlaneData;
        for (int i = 0; i < protoPlaneDatas.Count; i++)
        {
            planeDatas.Add(protoPlaneDatas[i].Clone());
        }
    }

    private PlaneData GetPlaneDataById(int id)
    {
        // Duplicate ids resolve to the first entry; a missing id throws with the message below.
        PlaneData data = planeDatas.Find(p => p.Id == id);

        if (data == null)
            throw new Exception("not correct id!");

        return data;
    }


    public PlaneCom GetPlaneComById(int id,Transform root ,Vector3 localpos)
    {
        PlaneData data = GetPlaneDataById(id);
        PlaneModel planeModel = new PlaneModel(data);
        // Each call loads the prefab and instantiates a fresh object, with no pooling.
        GameObject planeObj = MonoBehaviour.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, planeModel.GetPrefabName()));
        planeObj.transform.SetParent(root);
        planeObj.transform.localScale = Vector3.one;
        planeObj.transform.localPosition = localpos;
        PlaneCom plane = null;
        switch (planeModel.GetPlaneType())
        {
            case ePlaneType.Normal:
                plane = planeObj.GetMissingComponent<NormalPlaneCom>();
                break;
            case ePlaneType.Thunder:
                plane = planeObj.GetMissingComponent<ThunderPlaneCom>();
                break;
            case ePlaneType.Wheel:
                plane = planeObj.GetMissingComponent<WheelPlaneCom>();
                break;
            case ePlaneType.Bomb:
                plane = planeObj.GetMissingComponent<BombPlaneCom>();
                break;
            case ePlaneType.BlackHole:
                plane = planeObj.GetMissingComponent<BlackHolePlaneCom>();
                break;
            case ePlaneType.Blade:
                plane = planeObj.GetMissingComponent<BladePlaneCom>();
                break;
            case ePlaneType.Retinue:
                plane = planeObj.GetMissingComponent<RetinuePlaneCom>();
                break;
            case ePlaneType.EnergyBall:
                plane = planeObj.GetMissingComponent<EnergyBallPlaneCom>();
                break;
            case ePlaneType.White:
                plane = planeObj.GetMissingComponent<WhitePlaneCom>();
                break;
            case ePlaneType.Invincible:
                plane = planeObj.GetMissingComponent<InvinciblePlaneCom>();
                break;
            // Unmatched plane types leave plane null, so SetModel throws NullReferenceException.
            default:
                break;
        }
        plane.SetModel(planeModel);
        return plane;
    }

    public void Dispose()
    {
        planeDatas.Clear();
    }
}
