/*
 * Chapter variant for boss fights: progress is the boss's remaining HP percent, boss hits refresh
 * the panel and sometimes drop a coin sprite, and enemies spawned through events are added while
 * the chapter is unfinished. Boss-hit listening starts in Awake and stops in OnDestroy, separately
 * from the InitEvents/DisposeEvents pair that handles enemy creation.
 */
using PririTo;
using UnityEngine;
public class BossChapterCom : ChapterCom
{
   
    public BaseBossCom boss;
    public bool canHitBoss = false;
    protected override void Awake()
    {
        base.Awake();
        AddListener();
    }
    void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnBossBeHit, OnBossBeHit);
    }

    void OnBossBeHit(object[] args)
    {
       
        // The event args are expected as [IHitable, Vector3 position]; another order or type
        // throws InvalidCastException.
        IHitable hit = (IHitable)args[0];
        Vector3 pos = (Vector3)args[1];
        float hpPercent = boss.GetBossHpPercent();

        // Hits only update the panel and roll for coins while the start-game state is active; in
        // any other state they are ignored.
        if (GetCurrentState() is BossChapterStartGameState)
        {
            RefreshPnl(hpPercent);
            // The int overload of Random.Range excludes the upper bound, so rate is 1 to 5 and
            // rate == 3 gives a 1-in-5 coin drop chance.
            int rate = Random.Range(1, 6);

            if (rate == 3)
            {
                CreateSprite(pos, 1, hit.GetColor(), () => {

                    //UI表现
                    Mgr.audioMgr.PlayGetCoin();
                    RefreshChapterIncome();
                });
            }
        }


    }

    private void RefreshChapterIncome()
    {
        pnl.SetCoin(GetChapterCoin());
    }

    /** only boss */
    //获取章节进度
    public override float GetChapterPercent()
    {
        return boss.GetBossHpPercent();
    }

    public override void InitEvents()
    {
        base.InitEvents();
        EvtDispatcher.AddListener(Events.OnCreateEnemy, OnCreateEnemy);
    }

    public override void DisposeEvents()
    {
        base.DisposeEvents();
        EvtDispatcher.RemoveListener(Events.OnCreateEnemy, OnCreateEnemy);
    }

    void OnCreateEnemy(object[] args)
    {
        //章节是否已经结束了
        if (!finishGame)
        {
            // The event args are laid out as [enemy id, spawn position, color].
            int id = (int)args[0];
            Vector3 pos = (Vector3)args[1];
            eColor color = (eColor)args[2];
            AddEnemy(id, pos, false, false, color);
        }
    }

    public override void StartGame()
    {

        // Entering this state is what lets OnBossBeHit refresh the panel and drop coins.
        ChangeState(new BossChapterStartGameState(this));
    }
    void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnBossBeHit, OnBossBeHit);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveListener();
    }
}
