/*
 * Spawns pooled coin objects for either the UI or the scene; the constructor makes that choice
 * once, through the prefab name it uses. The constructor clones the loaded prefab into an inactive
 * template, which becomes the pool template the first time any method spawns a coin. Dispose
 * removes that pool and destroys the template. Create and CreateRewardBallCoin split a gold total
 * across coins and, for scene coins only, set each CoinCom's gold, callback and motion before
 * calling ShowCoin; CreateUI only places coins. The pool key is the prefab name alone, so all
 * factories of the same kind share one pool.
 */
using System;
using PririTo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinFactory
{
    public const string COIN_PREFAB_NAME = "coin";
    public const string UI_COIN_PREFAB_NAME = "ui_coin";
    public string coinPrefabName = string.Empty;
    public GameObject coinPrefab;

    public Transform tParent;
    private bool useInUI;

    /// <summary>
    /// seed and coinIndex only count upward for this factory's lifetime. coinIndex gives each coin
    /// a unique name suffix, and seed gives each scene coin its own Random seed.
    /// </summary>
    int seed = 0;
    int coinIndex = 0;
    public CoinFactory(Transform p, bool ui)
    {
        tParent = p;
        useInUI = ui;
        coinPrefabName = useInUI ? UI_COIN_PREFAB_NAME : COIN_PREFAB_NAME; 
        // Instantiating a copy leaves the loaded asset itself unchanged; the copy is renamed,
        // deactivated and used as the pool template.
        coinPrefab = MonoBehaviour.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, coinPrefabName));
        coinPrefab.name = coinPrefabName;
        coinPrefab.SetActive(false);
    }

    /// <summary>
    /// Places count coins at the same position. When count is 0 or less, it returns an empty list.
    /// </summary>
    public List<GameObject> CreateUI(Vector3 pos, Transform parent,long count)
    {
        List<GameObject> coins = new List<GameObject>();
        {
            for (long i = 0; i < count; i++)
            {
                Transform coinTrans = null;
                // The first spawn registers the pool. Both branches then place the coin the same
                // way and keep the bare prefab name as its name.
                if (!PoolManager.inst.HasPool(coinPrefabName))
                {
                    PoolManager.inst.AddPool(coinPrefabName, coinPrefab);
                    coinTrans = Singleton<PoolManager>.inst.Spawn(coinPrefabName);
                    coinTrans.SetParent(parent);
                    coinTrans.localScale = Vector3.one;
                    coinTrans.name = coinPrefabName;
                    coinTrans.position = pos;
                    coinTrans.gameObject.SetActive(true);
                }
                else
                {
                    coinTrans = Singleton<PoolManager>.inst.Spawn(coinPrefabName);
                    coinTrans.SetParent(parent);
                    coinTrans.localScale = Vector3.one;
                    GameObject coinGo = coinTrans.gameObject;
                    coinGo.name = coinPrefabName;
                    coinGo.transform.position = pos;
                    coinGo.SetActive(true);
                }
                coins.Add(coinTrans.gameObject);
            }
        }
        return coins;
    }
    /// <summary>
    /// 生成coin，可指定父节点，为空则默认使用工厂创建时传入的p
    /// </summary>
    /// <param name="parent"></param>
    public void CreateRewardBallCoin(Vector3 pos, Transform parent, int sumGold, int count, Action<int> reciveGoldCb)
    {
        parent = parent ?? tParent;
        // Worked example: sumGold 10 with count 3 gives 3.33, floored to 3 per coin, so 9 gold is
        // handed out. sumGold 2 with count 5 gives 0.4, floored to 0 and clamped up to 1, so 5
        // gold is handed out. A count of 0 spawns nothing.
        int goldPerCoin = Mathf.FloorToInt((float)sumGold / count);
        goldPerCoin = Mathf.Clamp(goldPerCoin,1, 99999);
        {
            for (int i = 0; i < count; i++)
            {
                coinIndex++;
                Transform coinTrans = null;
                if (!PoolManager.inst.HasPool(coinPrefabName))
                {
                    PoolManager.inst.AddPool(coinPrefabName, coinPrefab);
                    coinTrans = Singleton<PoolManager>.inst.Spawn(coinPrefabName);
                    coinTrans.SetParent(parent);
                    coinTrans.localScale = Vector3.one;
                    // The index suffix keeps coin names unique, so they no longer equal the pool
                    // key. CoinFactory.UnSpawn checks HasSpawned rather than the name.
                    coinTrans.name = coinPrefabName+coinIndex.ToString();
                    coinTrans.position = pos;
                    //是否是场景中生成的物体
                    if (!useInUI)
                    {
                        CoinCom coin = coinTrans.GetComponent<CoinCom>();
                        seed++;
                        // Reseeding from an incremented counter makes each coin's draw repeat from
                        // run to run. It also resets Unity's shared generator, so later Random
                        // calls elsewhere continue from this seed.
                        UnityEngine.Random.InitState(seed);
                        Vector2 rand = UnityEngine.Random.insideUnitCircle*3;
                        // Each scene coin gets the same upward force of 300 on its rig before
                        // ShowCoin.
                        coin.rig.AddForce(new Vector2(0,300));
                        coin.gold = goldPerCoin;
                        coin.reciveGoldCb = reciveGoldCb;
                        coin.ShowCoin();
                    }
                    // In this method the coin is activated after ShowCoin; in Create it is
                    // activated before.
                    coinTrans.gameObject.SetActive(true);
                }
                else
                {
                    coinTrans = Singleton<PoolManager>.inst.Spawn(coinPrefabName);
                    coinTrans.SetParent(parent);
                    coinTrans.localScale = Vector3.one;
                    GameObject coinGo = coinTrans.gameObject;
                    coinGo.name = coinPrefabName + coinIndex.ToString(); 
                    coinGo.transform.position = pos;
                    //是否是场景中生成的物体
                    if (!useInUI)
                    {
                        CoinCom coin = coinTrans.GetComponent<CoinCom>();
                        seed++;
                        UnityEngine.Random.InitState(seed);
                        Vector2 rand = UnityEngine.Random.insideUnitCircle * 3;
                        coin.rig.AddForce(new Vector2(0, 300));
                        coin.gold = goldPerCoin;
                        coin.reciveGoldCb = reciveGoldCb;
                        coin.ShowCoin();
                    }
                    coinGo.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 生成coin，可指定父节点，为空则默认使用工厂创建时传入的p
    /// </summary>
    /// <param name="parent"></param>
    public void Create(Vector3 pos, Transform parent ,int sumGold, int count, Action<int> reciveGoldCb)
    {
        parent = parent ?? tParent;
        // Uses the same split as CreateRewardBallCoin: gold per coin is floor(sumGold / count),
        // clamped to 1..99999.
        int goldPerCoin = Mathf.FloorToInt((float)sumGold / count);
        goldPerCoin = Mathf.Clamp(goldPerCoin, 1, 99999);
        {
            for (int i = 0; i < count; i++)
            {
                coinIndex++;
                Transform coinTrans = null;
                if (!PoolManager.inst.HasPool(coinPrefabName))
                {
                    PoolManager.inst.AddPool(coinPrefabName, coinPrefab);
                    coinTrans = Singleton<PoolManager>.inst.Spawn(coinPrefabName);
                    coinTrans.SetParent(parent);
                    coinTrans.localScale = Vector3.one;
                    coinTrans.name = coinPrefabName + coinIndex.ToString();
                    coinTrans.position = pos;
                    coinTrans.gameObject.SetActive(true);
                    //是否是场景中生成的物体
                    if (!useInUI)
                    {
                        CoinCom coin = coinTrans.GetComponent<CoinCom>();
                        seed++;
                        UnityEngine.Random.InitState(seed);
                        Vector2 rand = UnityEngine.Random.insideUnitCircle * 3;
                        // Mirrors a negative y, so the launch velocity never points downward. x
                        // keeps its sign, and the magnitude stays at most 3.
                        rand.y= rand.y < 0 ? -rand.y : rand.y;
                        coin.velocity = rand;
                        
                        coin.gold = goldPerCoin;
                        coin.reciveGoldCb = reciveGoldCb;
                        coin.ShowCoin();
                    }
                }
                else
                {
                    coinTrans = Singleton<PoolManager>.inst.Spawn(coinPrefabName);
                    coinTrans.SetParent(parent);
                    coinTrans.localScale = Vector3.one;
                    GameObject coinGo = coinTrans.gameObject;
                    coinGo.name = coinPrefabName + coinIndex.ToString();
                    coinGo.transform.position = pos;
                    coinGo.SetActive(true);
                    //是否是场景中生成的物体
                    if (!useInUI)
                    {
                        CoinCom coin = coinTrans.GetComponent<CoinCom>();
                        seed++;
                        UnityEngine.Random.InitState(seed);
                        Vector2 rand = UnityEngine.Random.insideUnitCircle * 3;
                        rand.y = rand.y < 0 ? -rand.y : rand.y;
                        coin.velocity = rand;
                        coin.gold = goldPerCoin;
                        coin.reciveGoldCb = reciveGoldCb;
                        coin.ShowCoin();
                    }

                }
            }
        }
    }
    /// <summary>
    /// Unlike BulletFactory.UnSpawn, this does not look up a pool by t.name, which for coins from
    /// Create and CreateRewardBallCoin carries an index suffix.
    /// </summary>
    public static void UnSpawn(Transform t,bool isUI)
    {
        if (PoolManager.inst.HasSpawned(t))
        {
            PoolManager.inst.Despawn(t);

        }
    }

    public void Dispose()
    {
        // Disposes the shared coin pool and this factory's template object.
        if (PoolManager.inst.HasPool(coinPrefabName))
            PoolManager.inst.Dispose(coinPrefabName);
        GameObject.Destroy(coinPrefab);
    }
}
