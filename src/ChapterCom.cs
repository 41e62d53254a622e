/*
 * Runs one chapter of play. Init copies the chapter model's totals and subscribes handlers to the
 * static EvtDispatcher, so chest, bullet, blast, enemy-death, group and plane events raised
 * elsewhere become factory calls here. Spawned enemies, bullets and chests are tracked in lists,
 * and enemies are also registered as hit targets. DestroyEnemy adds to a destroyed-HP tally that
 * drives both chapter progress and coin income, and it flies coin sprites to the info panel. Game
 * phases are states of the base state machine, switched by WaitGame, StartGame, PauseGame and
 * EndGame; OnDestroy stops the state, removes the listeners and disposes the factories and the
 * shared pool manager.
 */
using System;
using System.Collections.Generic;
using PririTo;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChapterCom : BaseFSMCom
{
    /// <summary>
    /// Live enemies that count toward the on-screen cap. AddEnemy and OnAddEnemyGroup add to it,
    /// and DestroyEnemy and OnRemoveEnemyGroup remove from it.
    /// </summary>
    public List<EnemyCom> enemies = new List<EnemyCom>();
    public List<BulletCom> bullets = new List<BulletCom>();
    public List<RetinueBulletCom> retinueBullets = new List<RetinueBulletCom>();
    public ChapterModel model;
    public GamePanelCom gamePanelCom;
    public List<GameObject> colorSprites = new List<GameObject>();
    public GameRebornPanel gameRebornPanel;

    public PlaneCom planeCom;
    PlaneFactory planeFactory;
    public EnemyFactory enemyFactory;
    BulletFactory bulletFactory;
    public RetinueBulletFactory retinueBulletFactory;
    ChestFactory chestFactory;
    SpriteFactory spriteFactory;
    EffectFactory effectFactory;

    /// <summary>
    /// Full on-screen cap taken from the model; GetMaxEnemyInScreen scales it down during the first
    /// half of the chapter.
    /// </summary>
    private int maxEnemyInScreen;
    /// <summary>
    /// Sum of every enemy's HP in the chapter, read once in InitData; it is the denominator of
    /// GetChapterPercent.
    /// </summary>
    public float maxEnemyHP;
    public float lastEnemyHP;
    /// <summary>
    /// Grows by an enemy's max HP each time the player kills a counted enemy; it is the numerator
    /// of GetChapterPercent.
    /// </summary>
    public float destroyedHP;
	public bool finishGame;
    public InfoPanel pnl;

    eChapterType chpType;
    /// <summary>
    /// Everything that can be hit: enemies from AddEnemy and stop balls from AddEnemyGroup.
    /// DisposeEnemies clears it.
    /// </summary>
    public List<IHitable> targets = new List<IHitable>();
    public List<BaseChestCom> chestList = new List<BaseChestCom>();
    BuffUICom buffUICom;

    /// <summary>
    /// Coin value currently shown on the panel. It trails targetCoin and catches up as each coin
    /// sprite lands.
    /// </summary>
    long currentCoin;
    /// <summary>
    /// Chapter coin already granted as of the last counted kill; DestroyEnemy uses it to work out
    /// each new gain.
    /// </summary>
    long targetCoin;
    /// <summary>
    /// Once EndGame stores true here, the near-death and death handlers return at once.
    /// </summary>
    bool isWin;

    /// <summary>
    /// Coin paid for 100% progress before the saved reward multiplier is applied.
    /// </summary>
    protected long chapterBaseCoin;

    /// <summary>
    /// Slows the engine's time for the plane's near death; it lives on the chapter's object.
    /// </summary>
    public TimeScaleTweenCom TimeScaleTweenCom => gameObject.GetMissingComponent<TimeScaleTweenCom>();

    public ChapterCom()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        // The factories are built in Awake so they exist before Init subscribes the handlers that
        // use them.
        InitFactory();
    }

    void InitFactory()
    {
        planeFactory = new PlaneFactory();
        enemyFactory = new EnemyFactory();
        bulletFactory = new BulletFactory(new string[] { "bullet1", "bullet2", "bullet3" });
        retinueBulletFactory = new RetinueBulletFactory("bullet3");
        chestFactory = new ChestFactory();
        spriteFactory = new SpriteFactory();
        effectFactory = new EffectFactory();
    }

    public virtual void Start()
    {
      
    }

    void InitBuffUICom()
    {
        GameObject buff = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "buffUICom");
        buffUICom = buff.GetComponent<BuffUICom>();
    }

    protected override void Update()
    {
        base.Update();
    }

    public void Init(ChapterModel m, GamePanelCom r)
    {
        this.model = m;
        this.gamePanelCom = r;
        // InitData runs before InitEvents so the totals are already set if a subscribed event
        // fires straight away.
        InitData();
        InitEvents();
    }

    void InitData()
    {
        maxEnemyInScreen = model.GetMaxEnemiesInScreen();
        maxEnemyHP = model.GetChapterSumHP();
        lastEnemyHP = model.GetChapterSumHP();
        chapterBaseCoin = model.GetChapterBaseCoin();
    }

    /// <summary>
    /// Every AddListener here has a matching RemoveListener in DisposeEvents with the same method
    /// group. Keep the two lists in step, or the static dispatcher keeps calling into a destroyed
    /// chapter.
    /// </summary>
    public virtual void InitEvents()
    {
        EvtDispatcher.AddListener(Events.OnPlaneNearDead, OnPlaneNearDead);
        EvtDispatcher.AddListener(Events.OnPlaneDead, OnPlaneDead);
        EvtDispatcher.AddListener(Events.OnEnemyDead, OnEnemyDead);
        EvtDispatcher.AddListener(Events.OnCreateChest, OnCreateChest);
        EvtDispatcher.AddListener(Events.OnCreateBullet, OnCreateBullet);
        EvtDispatcher.AddListener(Events.OnCreateRetinueBullet, OnCreateRetinueBullet);
        EvtDispatcher.AddListener(Events.OnCreateBlast, OnCreateBlast);
        EvtDispatcher.AddListener(Events.OnAddEnemyGroup, OnAddEnemyGroup);
        EvtDispatcher.AddListener(Events.OnRemoveEnemyGroup, OnRemoveEnemyGroup);
        EvtDispatcher.AddListener(Events.OnPlaneColorChange, OnPlaneColorChange);
    }

    public virtual void DisposeEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnPlaneNearDead, OnPlaneNearDead);
        EvtDispatcher.RemoveListener(Events.OnPlaneDead, OnPlaneDead);
        EvtDispatcher.RemoveListener(Events.OnEnemyDead, OnEnemyDead);
        EvtDispatcher.RemoveListener(Events.OnCreateChest, OnCreateChest);
        EvtDispatcher.RemoveListener(Events.OnCreateBullet, OnCreateBullet);
        EvtDispatcher.RemoveListener(Events.OnCreateRetinueBullet, OnCreateRetinueBullet);
        EvtDispatcher.RemoveListener(Events.OnCreateBlast, OnCreateBlast);
        EvtDispatcher.RemoveListener(Events.OnAddEnemyGroup, OnAddEnemyGroup);
        EvtDispatcher.RemoveListener(Events.OnRemoveEnemyGroup, OnRemoveEnemyGroup);
        EvtDispatcher.RemoveListener(Events.OnPlaneColorChange, OnPlaneColorChange);
    }

    /// <summary>
    /// Instead of ending the game, this slows time and shows ShowPlaneRebornPanel as the tween's
    /// completion callback. It also drops a random chest. It does nothing after a win.
    /// </summary>
    protected virtual void OnPlaneNearDead(object[] args)
    {
        if (isWin)
        {
            return;
        }
        TimeScaleTweenCom.Dispose();
        // This static flag is read by ChapterTouchTimeScaleControl.OnUpdate. Setting it false
        // makes that update return early, so touches cannot raise the time scale again during the
        // slowdown.
        ChapterTouchTimeScaleControl.canChangeTimeScale = false;
        TimeScaleTweenCom.ChangeTimeScale(0.05f, 0.05f, ShowPlaneRebornPanel);
        CreateRandomChest();
    }

    void OnPlaneDead(object[] args)
    {
        if (isWin)
        {
            return;
        }
        TimeScaleTweenCom.Dispose();
        EndGame(false);
    }

    /// <summary>
    /// Offers the reborn panel only when Mgr.adMgr.IsRADReady reports true. Otherwise it calls
    /// planeCom.Dead directly.
    /// </summary>
    void ShowPlaneRebornPanel()
    {
        if (Mgr.adMgr.IsRADReady())
        {
            Mgr.audioMgr.PlayLose();
            gameRebornPanel = Mgr.uiMgr.Add<GameRebornPanel>();
            gameRebornPanel.SetChapter(this);
        }
        else
        {
            planeCom.Dead();
        }
    }

    public int GetId()
    {
        return model.GetChapterId();
    }

    public void AddTarget(IHitable h)
    {
        targets.Add(h);
    }

    public void RemoveTarget(IHitable h)
    {
        targets.Remove(h);
    }

    /// <summary>
    /// Both the engine and enemy time scales go back to 1 before the plane revives, which undoes
    /// the near-death slowdown.
    /// </summary>
    public void Reborn()
    {
        Time.timeScale = 1;
        TimeScaleStatic.inst.SetEnemyTimeScale(1);
        planeCom.Reborn();
    }

    /// <summary>
    /// Expects args[0] to be the EnemyCom and args[1] a boxed bool that is true when the player
    /// caused the death.
    /// </summary>
    protected virtual void OnEnemyDead(object[] args)
    {
        EnemyCom enemy = (EnemyCom)args[0];
        bool becausePlayer = (bool)args[1];
        DestroyEnemy(enemy, becausePlayer);
    }

    /// <summary>
    /// Expects args[0] to be a local position and an optional args[1] chest Type; without one it
    /// picks from a list that holds only AllColorChestCom. Reflection closes the generic
    /// CreateChest&lt;T&gt; over the runtime type. CreateChest must stay public and must not be
    /// overloaded, or GetMethod cannot resolve it, and a type that does not derive from
    /// BaseChestCom makes MakeGenericMethod throw ArgumentException.
    /// </summary>
    void OnCreateChest(object[] args)
    {
        Vector3 pos = (Vector3)args[0];
        Type chestType = typeof(BaseChestCom);
        if (args.Length > 1)
        {
            chestType = (Type)args[1];
        }
        else
        {
            List<Type> chests = new List<Type> { typeof(AllColorChestCom) };
            chestType = RandomUtils.GetRand(chests);
        }
        System.Reflection.MethodInfo m = typeof(ChapterCom).GetMethod("CreateChest").MakeGenericMethod(new Type[] { chestType });
        m.Invoke(this, new object[] { pos });
    }

    /// <summary>
    /// The unboxing casts need the exact boxed types: Vector3, Vector3, eColor, float, string. A
    /// boxed int for the attack, for example, throws InvalidCastException.
    /// </summary>
    void OnCreateBullet(object[] args)
    {
        Vector3 pos = (Vector3)args[0];
        Vector3 dir = (Vector3)args[1];
        eColor color = (eColor)args[2];
        float bulletAtk = (float)args[3];
        string prefabName = (string)args[4];
        CreateBullet(pos, dir, color, bulletAtk, prefabName);
    }
    void OnCreateRetinueBullet(object[] args)
    {
        Vector3 pos = (Vector3)args[0];
        Vector3 dir = (Vector3)args[1];
        eColor color = (eColor)args[2];
        float bulletAtk = (float)args[3];
        CreatePeneBullet(pos, dir, color, bulletAtk);
    }

    /// <summary>
    /// Expects args to be a position, an eColor and a boxed int level. The blast plays on the
    /// panel's effect layer.
    /// </summary>
    void OnCreateBlast(object[] args)
    {
        Vector3 pos = (Vector3)args[0];
        eColor c = (eColor)args[1];
        int level = (int)args[2];
        effectFactory.PlayBlast(pos, GamePanel.GetEffectLayerTransform(), c, level);
    }

    public void RefreshPnl(float progress)
    {
        if (pnl != null)
        {
            // Rounds progress to two decimals by formatting and parsing it back, for example
            // 0.4567 → "0.46" → 0.46.
            pnl.RefreshProgress((float.Parse(progress.ToString("#0.00"))));
        }
    }

    public void RefreshRewardTime(float t)
    {
        if (pnl != null)
        {
            pnl.RefreshRewardTime(t);
        }
    }

    public void ChangeProgressType()
    {
        if (pnl != null)
        {
            pnl.ChangeProgressType();
        }
    }

 

    public List<eColor> GetChapterColors()
    {
        return model.enemyColors;
    }

    /// <summary>
    /// Picks one of four chest types and a position whose x and y each lie 200–300 units from the
    /// origin with a random sign, for example (-250, 230). It raises OnCreateChest instead of
    /// calling CreateChest, so the chest goes through the same reflection path.
    /// </summary>
    void CreateRandomChest()
    {
        List<Type> chests = new List<Type> { typeof(ExplodeChestCom), typeof(FireUpChestCom), typeof(AllColorChestCom), typeof(SlowDownChestCom)};
        Type t = RandomUtils.GetRand(chests);
	    Vector3 pos = new Vector3(RandomUtils.GetRandomSign() * UnityEngine.Random.Range(200f,300f),RandomUtils.GetRandomSign() * UnityEngine.Random.Range(200f,300f),0);
        EvtDispatcher.Trigger(Events.OnCreateChest, pos, t);
    }

    /// <summary>
    /// Below half progress the cap is percent × maxEnemyInScreen; from half on it is the full cap,
    /// never less than 4. For example, with a cap of 10: at 30%, (int)3 is clamped up to 4; at 60%,
    /// the result is 10.
    /// </summary>
    int GetMaxEnemyInScreen()
    {
        float percent = GetChapterPercent();
        return Mathf.Clamp((int)(((percent > 0.5f ? 1 : percent) * maxEnemyInScreen)), 4, maxEnemyInScreen);
    }

    /// <summary>
    /// Zero or negative when enemies already holds the cap or more.
    /// </summary>
    public int GetCanCreateEnemyInScreenNum()
    {
        return GetMaxEnemyInScreen() - enemies.Count;
    }

    public void AddPlane(int pid, Vector3 localPos)
    {
        planeCom = planeFactory.GetPlaneComById(pid, gamePanelCom.objectLyr, localPos);    
        // The plane starts with a random color from the model's enemy color pool.
        planeCom.SetColor(model.GetRandomColorEnemy(), true);
        planeCom.Idle();
    }

    /// <summary>
    /// c = eColor.All means a random chapter color, and hp or maxHp = -1 means the model's per-type
    /// HP. beCounted decides whether killing this enemy advances progress and coin in DestroyEnemy.
    /// </summary>
    public virtual EnemyCom AddEnemy(int eid, Vector3 birthPos, bool beCounted, bool hasChest, eColor c = eColor.All, float hp = -1, float maxHp = -1)
    {
        eColor color = (c == eColor.All) ? model.GetRandomColorEnemy() : c;
        EnemyCom enemy = enemyFactory.GetEnemyComById(eid, gamePanelCom.objectLyr, birthPos);
        enemy.StartAI();
        // Spin speed is 60–80 with a random sign, so about half the enemies turn each way.
        enemy.SetRotationSpeed(RandomUtils.GetRandomSign() * UnityEngine.Random.Range(60f, 80f));
        enemy.SetColor(color);
        enemy.SetHasChest(hasChest);
        enemy.SetFollowTime(model.GetEnemyTurnTime(enemy.model.GetEnemyType()));
        enemy.SetFollowSec(model.GetEnemyTurnSec());
        enemy.SetBeCounted(beCounted);
        enemy.SetHP(hp == -1 ? model.GetOneEnemyHP(enemy.enemyType) : hp);
        enemy.SetMaxHP(maxHp == -1 ? model.GetOneEnemyHP(enemy.enemyType ) : maxHp);
        enemy.speedRateWithChapter = model.GetSpeedRateWithChapter();
        enemies.Add(enemy);
        AddTarget(enemy);
        return enemy;
    }

    /// <summary>
    /// Builds count inactive enemies of one shared color under rewardObj. It does not add them to
    /// enemies or targets; only their stop balls become targets, and an enemy joins enemies only if
    /// OnAddEnemyGroup is raised for it. Their transforms are stored in rewardObj's GroupControlCom
    /// under the enemy type key, and are appended when that key already exists. rewardObj must
    /// carry a GroupControlCom, or the lookup below throws NullReferenceException.
    /// </summary>
    public virtual void AddEnemyGroup(int eid, int count, GameObject rewardObj, float hp = -1, eColor c = eColor.All)
    {
        Dictionary<int, List<Transform>> rewardEnermyGroup = new Dictionary<int, List<Transform>>();
        List<Transform> targetList = new List<Transform>();
        eColor color = (c == eColor.All) ? model.GetRandomColorEnemy() : c; 
        rewardObj.SetActive(true);
        for (int i = 0; i < count; i++)
        {
            EnemyCom enemy = enemyFactory.GetEnemyComById(eid, gamePanelCom.objectLyr, Vector3.zero);
            enemy.transform.SetParent(rewardObj.transform);
            enemy.StartAI();
            enemy.SetColor(color);
            enemy.SetHP(hp == -1 ? model.GetOneEnemyHP(enemy.enemyType) : hp);
            enemy.gameObject.SetActive(false);
            enemy.speedRateWithChapter = model.GetSpeedRateWithChapter();
            targetList.Add(enemy.transform);
            if (enemy.stopBallList != null && enemy.stopBallList.Count > 0)
            {
                for (int n = 0; n < enemy.stopBallList.Count; n++)
                {
                    AddTarget(enemy.stopBallList[n]);
                }
            }
        }
        rewardEnermyGroup.Add((int)enemyFactory.GetEnemyType(eid), targetList);
        if (rewardEnermyGroup.Count <= 0)
        {
            Debug.LogError("Wrong rewardEnermyGroup");
        }
        GroupControlCom groupControl = rewardObj.GetComponent<GroupControlCom>();
        foreach (KeyValuePair<int, List<Transform>> item in rewardEnermyGroup)
        {
            if (!groupControl.rewardEnemyGroup.ContainsKey(item.Key))
                groupControl.rewardEnemyGroup.Add(item.Key, item.Value);
            else
            {
                groupControl.rewardEnemyGroup[item.Key].AddRange(item.Value);
            }
        }
    }

    /// <summary>
    /// Places the chest on the object layer and sends it toward the plane's position at spawn time;
    /// Vector3 is a value type, so the chest does not follow the plane afterwards. planeCom must
    /// already be set. The chest stays in chestList for DisposeChest.
    /// </summary>
    public virtual void CreateChest<T>(Vector3 pos) where T : BaseChestCom
    {
        BaseChestCom chest = chestFactory.CreateChest<T>();
        chest.transform.SetParent(gamePanelCom.objectLyr);
        chest.transform.localPosition = pos;
        chest.destination = planeCom.transform.localPosition;
        chest.transform.localScale = Vector3.one;
        // The chest reports skill activations through this callback, which forwards them to the
        // info panel.
        chest.showSkillUI = ShowSkillUI;
        chestList.Add(chest);
    }

    void ShowSkillUI(string name, float d)
    {
        pnl.ShowSkillUI(name, d);
    }

    /// <summary>
    /// Calls Disappear only on chests not yet destroyed; it does not clear chestList.
    /// </summary>
    public void DisposeChest()
    {
        for (int i = 0; i < chestList.Count; i++)
        {
            if (!chestList[i].beDestroyed)
                chestList[i].Disappear();
        }
    }

    public virtual void CreateBullet(Vector3 pos, Vector3 dir, eColor c, float bulletAtk, string prefabName)
    {
        BulletCom b = bulletFactory.CreatBullet(pos, dir, c, bulletAtk, gamePanelCom.bulletLyr, 2000f, prefabName);
        bullets.Add(b);
    }
    public virtual void CreatePeneBullet(Vector3 pos, Vector3 dir, eColor c, float bulletAtk)
    {
        RetinueBulletCom b = retinueBulletFactory.CreatBullet(pos, dir, bulletAtk, gamePanelCom.bulletLyr, 2000f);
        retinueBullets.Add(b);
    }

    /// <summary>
    /// Removes the bullet from tracking, then returns its transform to the BulletFactory pool.
    /// Retinue bullets go back the same way.
    /// </summary>
    public virtual void DisposeBullet(BulletCom bullet)
    {
        bullets.Remove(bullet);
        BulletFactory.UnSpawn(bullet.transform);
    }
    public virtual void DisposeRetinueBullet(RetinueBulletCom bullet)
    {
        retinueBullets.Remove(bullet);
        BulletFactory.UnSpawn(bullet.transform);
    }

    /// <summary>
    /// The Contains guards here and in OnAddEnemyGroup make both handlers safe to repeat: they
    /// never add a duplicate and never fail on an absent enemy.
    /// </summary>
    public void OnRemoveEnemyGroup(object[] args)
    {
        EnemyCom enemy = (EnemyCom)args[0];
        if (enemies.Contains(enemy))
        {
            enemies.Remove(enemy);
        }
    }

    public void OnAddEnemyGroup(object[] args)
    {
        EnemyCom enemy = (EnemyCom)args[0];
        if (!enemies.Contains(enemy))
        {
            enemies.Add(enemy);
        }
    }

    /// <summary>
    /// Every death destroys the GameObject, but only player kills of counted enemies add the
    /// enemy's max HP to destroyedHP and grant coin. For example, with a base of 1000, a reward of
    /// 1 and 250 of 1000 HP destroyed, the chapter coin is 250. If targetCoin was 200, the gain is
    /// 50: targetCoin jumps to 250 at once, and 6 sprites raise currentCoin on arrival.
    /// </summary>
    public virtual void DestroyEnemy(EnemyCom enemy, bool becausePlayer)
    {
        enemy.Dead(becausePlayer);
        RemoveTarget(enemy);
        enemies.Remove(enemy);
        eColor color = enemy.GetColor();
        if (becausePlayer && enemy.IsBeCounted())
        {
            if (SaveStatic.GetVibrate())
            {
                VibationUtils.Vibrate(0.1f);
            }
            int weight = enemy.GetWeight();
            float hpValue = enemy.GetMaxHP();
            destroyedHP += hpValue;
            long chapterCoin = GetChapterCoin();
            if (chapterCoin != targetCoin)
            {
                long gain = chapterCoin - targetCoin;
                targetCoin = chapterCoin;
                // At most 6 sprites carry the coin gain.
                int spriteNum = (int)Math.Min(gain, 6);
                // Outside the start-game state, targetCoin still advances, but no sprites fly and
                // neither the progress bar nor the coin display updates.
                if (GetCurrentState() is ChapterStartGameState)
                {
                    RefreshPnl(GetChapterPercent());
                    CreateSprite(GamePanel.GetEffectLayerTransform().InverseTransformPoint(enemy.transform.position), spriteNum, color, () =>
                    {               
                        Mgr.audioMgr.PlayGetCoin();
                        // Each arriving sprite adds its share rounded up, capped at the coins
                        // granted, so the sprites together reach them exactly: a gain of 10 flies
                        // 6 sprites of 2, and the cap stops the total at 10.
                        currentCoin = Math.Min(currentCoin + (gain + spriteNum - 1) / spriteNum, targetCoin);    
                        if (Mathf.Abs(currentCoin - chapterCoin) < 1)
                        {
                            currentCoin = chapterCoin;
                        }
                        RefreshChapterIncome(currentCoin);
                    });
                }
            } 
        }
        GameObject.Destroy(enemy.gameObject);
    }

    void RefreshChapterIncome(long n)
    {
        pnl.SetCoin(n);
    }

    /// <summary>
    /// The product is computed as a float and rounded by Convert.ToInt64, for example 1000 × 0.25 ×
    /// 1.5 = 375.
    /// </summary>
    public virtual long GetChapterCoin()
    {
        return Convert.ToInt64((chapterBaseCoin * GetChapterPercent()) * SaveStatic.GetReward());
    }

    public virtual float GetChapterPercent()
    {
        return destroyedHP / maxEnemyHP;
    }

    public virtual Vector3 GetSpriteFlyToLocalPos()
    {
        return pnl.GetSpriteFlyToPos(gamePanelCom.effectLyr);
    }

    /// <summary>
    /// The sprite factory flies num sprites from localPos to the panel's coin target. For each
    /// sprite transform that arrives, the coin icon shakes, the sprite returns to the pool and cb
    /// runs, so cb runs once per sprite.
    /// </summary>
    protected void CreateSprite(Vector3 localPos, int num, eColor c, Action cb)
    {
        spriteFactory.Create(gamePanelCom.effectLyr, c,  localPos, GetSpriteFlyToLocalPos(), num, (Transform t) =>
           {
               pnl.ShakeCoin();

               if (spriteFactory != null)
               {
                   SpriteFactory.Unspawn(t);
               }
               else
               {
                   GameObject.Destroy(t.gameObject);
               }
               cb();
           });
    }

    void ChangeSpriteSkin(GameObject g, eColor c)
    {
        switch (c)
        {
            case eColor.All:
                g.transform.Find("All").gameObject.SetActive(true);
                break;
            case eColor.Blue:
                g.transform.Find("Blue").gameObject.SetActive(true);
                break;
            case eColor.Red:
                g.transform.Find("Red").gameObject.SetActive(true);
                break;
            case eColor.Yellow:
                g.transform.Find("Yellow").gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void CreateColorStation(List<eColor> colors, Vector3 pos)
    {
        gamePanelCom.colorStation.Init(colors, pos);
    }

    public void ResetColorStation()
    {
        gamePanelCom.colorStation.Reset();
    }

    /// <summary>
    /// args[0] is the plane's new eColor; the station's backgrounds fade to it.
    /// </summary>
    void OnPlaneColorChange(object[] args)
    {
        eColor c = (eColor)args[0];
        gamePanelCom.colorStation.ChangeBackgroundColor(c);
    }

    public virtual void WaitGame()
    {
        ChangeState(new ChapterWaitGameState(this));
    }

    public virtual void StartGame()
    {
        ChangeState(new ChapterStartGameState(this));
    }

    public void PauseGame()
    {
        ChangeState(new ChapterPauseGameState(this));
    }

    /// <summary>
    /// isWin is stored before the state check, so a repeated call still updates it. A second end
    /// then returns without rebuilding the end state. On a win, progress is forced to 100%. The
    /// info area is cloned inactive before the state change and handed to ChapterEndGameState.
    /// </summary>
    public virtual void EndGame(bool isWin)
    {
        this.isWin = isWin;
        if (GetCurrentState() is ChapterEndGameState)
        {
            return;
        }
        if (isWin)
        {
            RefreshPnl(1f);
        }
        Time.timeScale = 1;
        TimeScaleStatic.inst.SetEnemyTimeScale(1);
        pnl.HideScoreText();
        GameObject clone = Instantiate(pnl.GetInfoArea());
        clone.SetActive(false);
        ChangeState(new ChapterEndGameState(this, isWin, clone));
        // finishGame becomes true only on the first EndGame call.
        finishGame = true;
    }

    public void ShowEndAnim()
    {
           
    }

    public void DisposePlane()
    {
        if (planeCom != null)
        {
            Destroy(planeCom.gameObject);
            planeCom = null;
        }
    }

    /// <summary>
    /// Each enemy gets Dead(false), which marks it as not killed by the player, and is then
    /// destroyed if UnityUtils.NotNull still accepts it. Clearing targets also drops stop balls
    /// registered by AddEnemyGroup.
    /// </summary>
    public void DisposeEnemies()
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].Dead(false);
            if (UnityUtils.NotNull(enemies[i]))
                GameObject.Destroy(enemies[i].gameObject);
        }
        enemies.Clear();
        targets.Clear();
    }

    public void DisposeSprites()
    {
        for (int i = 0; i < colorSprites.Count; i++)
        {
            Destroy(colorSprites[i]);
        }
        colorSprites.Clear();
    }

    public virtual void Dispose()
    {
        DisposeEnemies();
        DisposeSprites();
        for (int i = 0; i < bullets.Count; i++)
        {
            bullets[i].Dispose();
        }
        bullets.Clear();
        DisposePlane();
    }

    /// <summary>
    /// The static dispatcher holds delegates to this object, so DisposeEvents must run here or
    /// later events would reach a destroyed chapter.
    /// </summary>
    public virtual void OnDestroy()
    {
        StopCurrentState();
        DisposeEvents();
        chestFactory.Dispose();
        planeFactory.Dispose();
        enemyFactory.Dispose();
        bulletFactory.Dispose();
        spriteFactory.Dispose(false);
        effectFactory.Dispose();
        PoolManager.inst.Dispose();
    }
}
