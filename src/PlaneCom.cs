/*
 * Player plane controller built on a state machine. Awake finds the four colour skins and the
 * trail anchor, reads the bullet attack, wires the effect, animation, collider and attack-range
 * components, and then creates the buff manager that Update ticks every frame. SetModel must
 * follow, since it sizes the attack range and builds the main weapon from the model id; subclasses
 * add the skill. Public calls switch states (show, idle, fly-and-attack, near-dead, dead) or add
 * timed buffs. A colour change swaps the visible skin, notifies listeners and recolours the
 * weapons, and a hit kills the plane or offers a revive unless it is invincible.
 */
using PririTo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlaneCom : BaseFSMCom
{

    /// <summary>
    /// //恢复次数处理
    /// </summary>
    public bool haveReborned;
    #region 界面组件
    public PlaneEffectCom effCom;
    public PlaneAnimCom animCom;
    public RectTransform atkRange;
    public PlaneSkillCom skill;

    public PlaneWeaponCom mainWeapon;
    public PlaneWeaponCom secondWeapon;
    #endregion 

    #region 内部参数
    protected PlaneModel model;
    /// <summary>
    /// When true, SetColor also recolours secondWeapon without a null check, so that weapon must be
    /// assigned.
    /// </summary>
    public bool sameColorWithFirstTarget;
    public Transform trailPos;
    private Transform skinRed;
    private Transform skinBlue;
    private Transform skinYellow;
    private Transform skinAll;
    /// <summary>
    /// Starts as All. GetCurrentSkin throws for any value other than the four skin colours.
    /// </summary>
    private eColor currentColor = eColor.All;
    private bool isDead;
    private float bulletAtk;
    private BuffMgr buffMgr;
    /// <summary>
    /// Length of the invincibility granted by Reborn, in seconds.
    /// </summary>
    private const float REBORN_INVINCIBLE_SEC = 3f;
    private Collider2D triggerBox;
    /// <summary>
    /// Filled by SetTargetList with a copy of the caller's list, so later changes to that list
    /// don't reach it.
    /// </summary>
    public List<IHitable> targetList;

    #endregion

    #region UNITY回调
    /// <summary>
    /// buffMgr is created here, so it exists before the first Update or any Buff call. The subclass
    /// skill is created inside InitComponents, after effCom is set.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        tag = "Plane";
        InitSkin();
        InitTrail();
        InitDatas();
        InitComponents();
        InitBuffMgr();
    }

    private void InitDatas()
    {
        // The starting attack comes from saved data; SetBulletAtk can override it later.
        bulletAtk = SaveStatic.GetBulletAtk();
        targetList= new List<IHitable>();
    }
    /// <summary>
    /// Subclasses call base first, then create their skill with the effCom assigned here.
    /// </summary>
    protected virtual void InitComponents()
    {
        effCom = gameObject.GetMissingComponent<PlaneEffectCom>();
        animCom = gameObject.GetMissingComponent<PlaneAnimCom>();
        triggerBox = transform.GetComponentInChildren<Collider2D>();
        // Requires a child named AtkRange that carries a RectTransform.
        atkRange = transform.Find("AtkRange").GetComponent<RectTransform>();
    }
    /// <summary>
    /// Requires model to be set; it is called only from SetModel. The fire rate and attack are
    /// saved values keyed by the model id.
    /// </summary>
    protected virtual void InitWeapons()
    {
        mainWeapon = gameObject.GetMissingComponent<PlaneWeaponCom>();
        mainWeapon.SetBulletPerSec(SaveStatic.GetPlaneBulletPerSec(model.GetId()));
        mainWeapon.SetAtk(SaveStatic.GetPlaneBulletAtk(model.GetId()));
        mainWeapon.SetAddSkillFlag(true);
    }

    protected virtual void Start()
    {
      
    }
    #endregion

    public void PlayBlastEff(Vector3 pos)
    { 
        effCom.PlayBlastEff(pos, GamePanel.GetEffectLayerTransform(), currentColor);
    }
    public void PlayChangeColorEff(eColor c)
    {
        effCom.PlayChangeColorEff(c);
    }

    public float GetBulletAtk()
    {
        return bulletAtk;
    }

    public void SetBulletAtk(float atk)
    {
        bulletAtk = atk;
    }
    private void InitSkin()
    {
        skinRed = transform.Find("Skins/Red");
        skinBlue = transform.Find("Skins/Blue");
        skinYellow = transform.Find("Skins/Yellow");
        skinAll = transform.Find("Skins/All");
        // All skins start hidden; ChangeSkin later shows the one that matches currentColor.
        HideAllSkin();
    }

    private void HideAllSkin()
    {
        skinRed.gameObject.SetActive(false);
        skinYellow.gameObject.SetActive(false);
        skinBlue.gameObject.SetActive(false);
        skinAll.gameObject.SetActive(false);
    }

    public void ChangeSkin(bool needShowEff)
    {
        // For a colour outside the four cases, every skin stays hidden but the event is still
        // raised.
        HideAllSkin();
        switch (currentColor)
        {
            case eColor.All:
                skinAll.gameObject.SetActive(true);
                break;
            case eColor.Blue:
                skinBlue.gameObject.SetActive(true);
                break;
            case eColor.Red:
                skinRed.gameObject.SetActive(true);
                break;
            case eColor.Yellow:
                skinYellow.gameObject.SetActive(true);
                break;
        }
        // Listeners receive the new colour on every skin change, whether or not the effect plays.
        EvtDispatcher.Trigger(Events.OnPlaneColorChange, currentColor);
        if (needShowEff)
        {
            PlayChangeColorEff(currentColor);
        }
    }

    public Transform GetCurrentSkin()
    {
        switch (currentColor)
        {
            case eColor.Red:
                return skinRed;
            case eColor.Blue:
                return skinBlue;
            case eColor.Yellow:
                return skinYellow;
            case eColor.All:
                return skinAll;
            default:
                throw new Exception("current color is not correct!");
        }
    }

    #region 飞机buff
    private void InitBuffMgr()
    {
        buffMgr = new BuffMgr();
    }
    private void InitTrail()
    {
        trailPos = transform.Find("TrailPos");
    }
    protected override void Update()
    {
        base.Update();
        buffMgr.Update();
    }
    #endregion

    #region 飞机状态
    /// <summary>
    /// 默认为正常运行时飞机状态
    /// </summary>
    public void Show(IHitable target)
    {
        // The target is handed to the show state.
        ChangeState(new PlaneShowState(this,target));
    }
    public void Idle()
    {
        ChangeState(new PlaneIdleState(this));
    }
    /// <summary>
    /// 发射状态的飞机状态
    /// </summary>
    public void FlyAndAtk()
    {
        // InitAtkRange hides the attack range, and it reappears only once the plane flies. The
        // trail effect is anchored at trailPos.
        atkRange.gameObject.SetActive(true);
        effCom.InitTrailEff(trailPos);
        ChangeState(new PlaneFlyAndAtkState(this));
    }
    public void NearDead()
    {
        ChangeState(new PlaneNearDeadState(this));
    }
    /// <summary>
    /// 当飞机被攻击后会自动失效直至状态结束
    /// </summary>
    public void BuffInvincible(float sec, bool showFade = true)
    { 
        // While an InvincibleBuff is in buffMgr, BeHit ignores every hit.
        buffMgr.AddBuff(new InvincibleBuff(this, sec, showFade));
    }
    /// <summary>
    /// 全颜色时间
    /// </summary>
    public void BuffAllColor(float sec)
    {
        // While an AllColorBuff is active, SetColor ignores any colour except All.
        buffMgr.AddBuff(new AllColorBuff(this,sec));
    }
    public void BuffBulletTime(float sec)
    {
        buffMgr.AddBuff(new BulletTimeBuff(this, sec));
    }
    public void BuffFireUp(float sec)
    {
        buffMgr.AddBuff(new FireUpBuff(this, sec));
    }

    public void Dead()
    {
        ChangeState(new PlaneDeadState(this));
    }

    public void SetWeaponEnable(bool enable)
    {
        if(mainWeapon.NotNull())
        mainWeapon.SetCanHit(enable);
        if (secondWeapon.NotNull())
            secondWeapon.SetCanHit(enable);
    }
    /// <summary>
    /// 重生
    /// </summary>
    public virtual void Reborn()
    {
        triggerBox.enabled = true;
        // SetDead(false) already re-enables the weapons; the SetWeaponEnable call at the end does
        // it again after the state change.
        SetDead(false);
        CanFly = true;
        // With haveReborned set, the next lethal hit calls Dead rather than NearDead, so a plane
        // can be revived only once.
        haveReborned = true;
        FlyAndAtk();
        BuffInvincible(REBORN_INVINCIBLE_SEC);
        SetWeaponEnable(true);
    }
    public bool CanFly { get; set; }
    #endregion

    /// <summary>
    /// Must run after Awake, because it uses atkRange, and before GetAtkRange or any weapon use.
    /// </summary>
    public void SetModel(PlaneModel m)
    {
        model = m;
        InitAtkRange();
        InitWeapons();
    }
    private void InitAtkRange()
    {
        // The model's range is a radius. Example: a range of 150 gives a 300 by 300 rect.
        atkRange.sizeDelta = Vector2.one * GetAtkRange() * 2;
         atkRange.gameObject.SetActive(false);
    }
    public PlaneModel GetModel()
    {
        return model;
    }
    public void SetDead(bool dead)
    {
        isDead = dead;
        // A dead plane's weapons stop hitting, and reviving it turns them back on.
        SetWeaponEnable(!dead);
    }
    public bool IsDead()
    {
        return isDead;
    }
    public void StopAllBuff()
    {
        buffMgr.StopAllBuff();
    }
    public float GetAtkRange()
    {
        return model.GetAtkRange();
    }
    public void SetColor(eColor col, bool needShowEff = true)
    {
        // Example: with an AllColorBuff active, SetColor(Red) does nothing while SetColor(All)
        // applies. Without that buff, any colour applies.
        if (!buffMgr.HasBuff(typeof(AllColorBuff)) ||(col==eColor.All ))
        {
            currentColor = col;
            ChangeSkin(needShowEff);
            // mainWeapon is null until SetModel has run.
            if (mainWeapon != null)
            {
                mainWeapon.SetColor(currentColor);
            }
            if (sameColorWithFirstTarget )
            {
                secondWeapon.SetColor(currentColor);
            }
        }
    }
    public eColor GetColor()
    {
        return currentColor;
    }
    public void SetTarget(IHitable tgt)
    {
        if (mainWeapon != null)
        {
            mainWeapon.SetTarget(tgt);
        }
    }

    public void ClearTarget()
    {
        mainWeapon.SetTarget(null);
    }
    public void SetTargetList(List<IHitable> t)
    {
        targetList.Clear();
        targetList.AddRange(t);
    }

    public IHitable GetMainTarget()
    {
        if (mainWeapon != null)
        {
            return mainWeapon.GetTarget();
        }
        return null;
    }
    public void SetSecondTarget(IHitable tgt)
    {
        if (secondWeapon != null)
        {
            secondWeapon.SetTarget(tgt);
        }
    }
    public IHitable GetSecondTarget()
    {
        if (secondWeapon != null)
        {
            return secondWeapon.GetTarget();
        }
        return null;
    }

    public void BeHit(IHitable enemy)
    {
      if(! buffMgr.HasBuff(typeof(InvincibleBuff)))
        {
            if (SaveStatic.GetVibrate())
            {
            VibationUtils.Vibrate(0.3f);
           } 
           // Disabling the trigger blocks further hits until Reborn enables it again.
           triggerBox.enabled = false;
            // A revive is offered only if the plane has not been revived yet and
            // Mgr.adMgr.IsRADReady() returns true; otherwise the plane dies at once.
            if (!haveReborned &&Mgr.adMgr.IsRADReady())
            {
                //可复活
               NearDead();
            }
            else
            {
                Dead();
            }
        }
    }

    #region 战斗后善后
    //打完关卡后的一些数据
    private void OnDestroy()
    {
        // Buffs and the current state are stopped before the components they may use are disposed
        // and cleared. skill must have been set by a subclass.
        StopAllBuff();
        StopCurrentState();
        effCom.Dispose();
        animCom.Dispose();
        skill.Dispose();
        effCom = null;
        animCom = null;
        skill = null;
        model = null;
    }

    #endregion  
}
