/*
 * Builds every game manager, exposes each through a static field and queues them, in construction
 * order, in a linked list. Init only constructs them. InitUpdate, hooked onto SupportBehavior's
 * per-frame update list, walks the list one node per call and runs each manager's Init once. It
 * waits, for at most 5 s before throwing, only while a manager is not inited and CanSkip returns
 * true. Past the last node it unhooks itself and runs every callback in onInitedCb.
 */
using System;
using System.Collections.Generic;
using PririTo;
using UnityEngine;

/// <summary>
/// The contract Mgr drives: Init is called once, then IsInited and CanSkip decide on each update
/// whether the walk waits.
/// </summary>
public interface IMgr
{
    void Init();
    bool CanSkip();
    bool IsInited();
    void Dispose();
}

public class Mgr
{
    public static IWebManager webMgr;
    public static ILoadManager loadMgr;
    public static IAssetManager assetMgr;
    public static ISaveManager saveMgr;
    public static IEffectManager effectMgr;
    public static ICacheManager cacheMgr;
    public static IUIManager uiMgr;
    public static ISceneManager sceneMgr;
    public static IProtoManager protoMgr;
    public static ILocalizationManager localizationMgr;
    public static GameAudioManager audioMgr;
    public static TutorialManager tutorialMgr;
    public static GameADManager adMgr;
    public static AnalyticsManager analyMgr;

    public LinkedList<IMgr> mgrList = new LinkedList<IMgr>();
    private static Mgr m_inst;

    /// <summary>
    /// Created on first access; later accesses return the same instance.
    /// </summary>
    public static Mgr inst
    {
        get
        {
            if (m_inst == null)
            {
                m_inst = new Mgr();
            }
            return m_inst;
        }
    }

    public void Add(IMgr m)
    {
        mgrList.AddLast(m);
    }

    public List<Action> onInitedCb = new List<Action>();

    public void Init(Action _onInitedCb)
    {
        onInitedCb.Add(_onInitedCb);
        var m = new WebManager();
        webMgr = m;
        Add(m);

        var lM = new LoadManager();
        loadMgr = lM;
        Add(lM);

        // Managers take earlier ones as constructor arguments, so moving a line above its
        // dependency would pass the still-unset static field.
        var aM = new AssetManager(loadMgr);
        assetMgr = aM;
        Add(aM);

        var proM = new StaticProtoDataManager();
        protoMgr = proM;
        Add(proM);

        var sM = new SaveManager(loadMgr, new SaveFactory());
        saveMgr = sM;
        Add(sM);

        var eM = new EffectManager(assetMgr);
        effectMgr = eM;
        Add(eM);

        var cM = new CacheManager(assetMgr);
        cacheMgr = cM;
        Add(cM);

        var uM = new UIManager(assetMgr, cacheMgr, eUIType.UGUI, eUIMatchType.Dock);
        uiMgr = uM;
        Add(uM);

        var scM = new SceneManager(cacheMgr);
        sceneMgr = scM;
        Add(scM);

        var lcM = new LocalizationManager(assetMgr, eUIType.UGUI);
        localizationMgr = lcM;
        Add(lcM);

        #region ADMOB

        List<string> androidRewardIds = new List<string>()
        {
            "YOUR_ANDROID_REWARD_AD_UNIT_ID"
        };
        List<string> iosRewardIds = new List<string>()
        {
            "YOUR_IOS_REWARD_AD_UNIT_ID"
        };
        List<string> interstitialIds = new List<string>() { "YOUR_INTERSTITIAL_AD_UNIT_ID" };
        Add(adMgr = new GameADManager(androidRewardIds, iosRewardIds, interstitialIds));
        #endregion

        #region 教程

        // The local variable shadows the static field, so the assignment below names the class
        // explicitly.
        var tutorialMgr = new ColorShootTutorialManager(saveMgr);
        Mgr.tutorialMgr = tutorialMgr;
        Add(tutorialMgr);
        #endregion
        Add(audioMgr = new GameAudioManager(assetMgr, saveMgr));

        #region Analytics
        Add(analyMgr=new AnalyticsManager());
        #endregion

        SupportBehavior.inst.m_onUpdate.Add(InitUpdate);
        currentNode = mgrList.First;
    }

    LinkedListNode<IMgr> currentNode;
    /// <summary>
    /// Last node whose Init was called, so a manager still being waited on is not initialised again
    /// on later updates.
    /// </summary>
    LinkedListNode<IMgr> lastInitedNode;
    /// <summary>
    /// Seconds the current node has spent waiting; reset to zero whenever the walk advances.
    /// </summary>
    private float loadingSec = 0;


    private void InitUpdate()
    {
        if (currentNode != null)
        {
            if (lastInitedNode != currentNode)
            {
                lastInitedNode = currentNode;
                currentNode.Value.Init();
            }

            // A manager returning false from CanSkip is passed in the same call that ran its Init,
            // whatever IsInited says; only a skippable, not-yet-inited one holds the walk.
            if (!currentNode.Value.IsInited()&&currentNode.Value.CanSkip())
            {
                // Each waiting manager has its own 5 s budget.
                loadingSec += Time.deltaTime;
                if (loadingSec >= 5f)
                {
                    string error =
                        currentNode.Value.GetType().ToString() + " Init cost too much time!(5s)";
                    Debug.LogError(error);
                    // Unhooking first stops this method running again after the throw; the
                    // completion callbacks then never run.
                    SupportBehavior.inst.m_onUpdate.Remove(InitUpdate);
                    throw new Exception(error);
                }
                return;
            }

            loadingSec = 0;
            // At most one manager's Init runs per call, so N managers take at least N updates,
            // plus one more to reach the completion branch.
            currentNode = currentNode.Next;
        }
        else
        {
            SupportBehavior.inst.m_onUpdate.Remove(InitUpdate);
            if (onInitedCb != null)
            {
                for (int i = 0; i < onInitedCb.Count; i++)
                {
                    onInitedCb[i]();
                }
            }
        }
    }

    /// <summary>
    /// Unhooks the walk and disposes managers in construction order, including any not yet
    /// initialised.
    /// </summary>
    public void Dispose()
    {
        SupportBehavior.inst.m_onUpdate.Remove(InitUpdate);
        for (LinkedListNode<IMgr> node = mgrList.First; node != null; node = node.Next)
        {
            node.Value.Dispose();
        }
    }

}
