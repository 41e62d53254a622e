/*
 * Hosts the gameplay scene. It holds the bullet, object and effect layers, picks a random
 * background, and starts a normal or endless chapter through ChapterFactory. On the first chapter
 * it starts directly; otherwise it waits for SlideToStartPanel's callbacks. When OnChapterEnd
 * fires, it disposes the running chapter and rebuilds the start panel and background 0.5 s later.
 * The last initialised instance and the half-extents rTX and rTY are static, so other code can
 * reach the layers and test positions without a reference.
 */
using UnityEngine;
using PririTo;
using UnityEngine.UI;
using DG.Tweening;

public class GamePanel : UIObject {

    public GamePanelCom m_panel;
    private SlideToStartPanel tapToStartPanel;

    ChapterFactory chapterFactory;
    public ChapterCom chapterCom;
    public EndlessChapterCom endlessChapterCom;
    public RewardADCounter adCounter;

    eChapterType chapterType = eChapterType.None;

    static GamePanel inst;
    public static float rTX;
    public static float rTY;

    const string BACKGROUND1_PATH = "Background/bg01";
    const string BACKGROUND2_PATH = "Background/bg02";
    const string BACKGROUND3_PATH = "Background/bg03";

    public override void Init() {
        inst = this;
        base.Init();
        m_panel = m_go.GetComponent<GamePanelCom>();
        InitEvents();
        // A saved chapter id of 0 starts the chapter at once, with no slide-to-start panel. Any
        // other id waits for the player to choose normal or endless.
        if (SaveStatic.GetCurrentChapterId() == 0) {
            OnClickStart();
        } else {
            InitPanel();
        }
        InitBackground();
        // Screen extents are read 0.1 s later. Until then rTX and rTY may still be 0, which makes
        // IsOutOfScreen true for any point off the origin.
        SupportBehavior.inst.AddCbAfter(0.1f, InitScreenData);
    }

    public override int GetCurrentSortLayer() {
        return 0;
    }

    public Transform GetObjectLayer() {
        return m_panel.objectLyr;
    }

    public Transform GetEffectLayer() {
        return m_panel.effectLyr;
    }

    public Transform GetBulletLayer() {
        return m_panel.bulletLyr;
    }

    void InitEvents() {
        EvtDispatcher.AddListener(Events.OnChapterEnd, CloseChapter);
    }
    void InitChapter() {
        chapterFactory = new ChapterFactory();
    }

    void OnClickStart() {
        chapterFactory = new ChapterFactory();
        chapterCom = chapterFactory.GetChapterById(SaveStatic.GetCurrentChapterId(), m_panel);
        Mgr.uiMgr.Close<SlideToStartPanel>(false);
        chapterCom.WaitGame();
        chapterType = eChapterType.Normal;
    }

    void OnClickEndlessStart() {
        chapterFactory = new ChapterFactory();
        endlessChapterCom = chapterFactory.GetEndlessChapterById(Const.ENDLESS_CHAPTER_ID, m_panel);
        Mgr.uiMgr.Close<SlideToStartPanel>(false);
        endlessChapterCom.WaitGame();
        chapterType = eChapterType.Endless;
    }

    void InitPanel() {
        tapToStartPanel = Mgr.uiMgr.Add<SlideToStartPanel>();
        tapToStartPanel.onClickStartCallback = OnClickStart;
        tapToStartPanel.onClickEndlessStartCallback = OnClickEndlessStart;
    }

    void InitBackground() {
        // The int overload excludes the upper bound, so this picks 1, 2 or 3.
        int rndBkg = UnityEngine.Random.Range(1, 4);
        Sprite bkgSpr = null;
        switch (rndBkg) {
            case 1:
                bkgSpr = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, BACKGROUND1_PATH);
                break;
            case 2:
                bkgSpr = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, BACKGROUND2_PATH);
                break;
            case 3:
                bkgSpr = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, BACKGROUND3_PATH);
                break;
        }
        m_panel.bg.overrideSprite = bkgSpr;
    }

    /// <summary>
    /// Only one of the two chapter references is torn down, and the normal chapter is checked
    /// first. The rebuild waits 0.5 s before the start panel shows again.
    /// </summary>
    public void CloseChapter(object[] args) {
        if (chapterCom != null) {
            chapterCom.Dispose();
            UnityEngine.Object.Destroy(chapterCom);
        } else if (endlessChapterCom != null) {
            endlessChapterCom.Dispose();
            UnityEngine.Object.Destroy(endlessChapterCom);
        }
        SupportBehavior.inst.AddCbAfter(0.5f, () => {
            InitChapter();
            InitPanel();
            InitBackground();
        });
    }

    public override void Close() {
        // Removing InitScreenData covers a close within the first 0.1 s, before the callback has
        // run.
        SupportBehavior.inst.RemoveCb(InitScreenData);
        EvtDispatcher.RemoveListener(Events.OnChapterEnd, CloseChapter);
        base.Close();
    }

    public static Transform GetObjectLayerTransform() {
        if (inst != null) {
            return inst.GetObjectLayer();
        } else {
            throw new System.Exception("No GamePanel!");
        }
    }

    public static Transform GetEffectLayerTransform() {
        if (inst != null) {
            return inst.GetEffectLayer();
        } else {
            throw new System.Exception("No GamePanel!");
        }
    }

    public static Transform GetBulletLayerTransform() {
        if (inst != null) {
            return inst.GetBulletLayer();
        } else {
            throw new System.Exception("No GamePanel!");
        }
    }

    void InitScreenData() {
        // Skipped once both values are non-zero, so they carry over to later GamePanel instances.
        // The RightTop anchor, converted into object-layer space, gives the half-width and
        // half-height, and the bounds are treated as symmetric about the layer origin.
        if (rTX == 0 || rTY == 0) {
            Vector3 rTPos = m_panel.objectLyr.InverseTransformPoint(m_panel.rTAnchor.position);
            rTX = rTPos.x;
            rTY = rTPos.y;
        }
    }

    public static bool IsOutOfScreen(Vector3 localPos) {
        return localPos.x > rTX || localPos.x < -rTX || localPos.y > rTY || localPos.y < -rTY;
    }

    /// <summary>
    /// Picks one of the four edges with equal chance and places the point 50 units outside it. With
    /// rTX 360 and rTY 640, a roll of 0.3 gives x 410 and a random y between -690 and 690.
    /// </summary>
    public static Vector3 GetEnemyRandomBirthPos() {
        float x = rTX + 50;
        float y = rTY + 50;
        float rnd = UnityEngine.Random.Range(0f, 1f);
        Vector3 ret = Vector3.zero;
        if (rnd < 0.25) {
            ret = new Vector3(-x, UnityEngine.Random.Range(-y, y), 0);
        } else if (rnd < 0.5) {
            ret = new Vector3(x, UnityEngine.Random.Range(-y, y), 0);
        } else if (rnd < 0.75) {
            ret = new Vector3(UnityEngine.Random.Range(-x, x), y, 0);
        } else {
            ret = new Vector3(UnityEngine.Random.Range(-x, x), -y, 0);
        }
        return ret;
    }

    /// <summary>
    /// This nested enum is what chapterType uses inside GamePanel. It hides the outer eChapterType
    /// that the info panels' warnings take.
    /// </summary>
    private enum eChapterType {
        None,
        Normal,
        Endless
    }
}
