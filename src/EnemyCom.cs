/*
 * Runs one enemy: it holds its hit points, colour skin, invincibility window and on-screen flag,
 * and turns hits into damage, effects, sound and a death event. BeHit is the entry point for
 * damage. It calls SetHP, asks EnemyEffectCom for a hit effect, and starts a short pulse of the HP
 * text that Update advances each frame through JumpHpNum. Update also refreshes the invincible
 * flag from enemy time and slows the model for a moment after a hit. The model must be set through
 * SetModel before Update runs, because Update and most getters use it; Awake builds the AI that
 * Start then starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PririTo;
using DG.Tweening;

public class EnemyCom : BaseFSMCom, IHitable
{
	public EnemyModel model;
	public EnemyAnimCom animCom;
	public EnemyEffectCom eftCom;
	public eColor currentColor;
	public eEnemyType enemyType;
	public EnemyAI ai;
    /// <summary>
    /// Starts true so that the collider, which InitCollider2D disables, stays off until
    /// SetIsOutOfScreen(false) is called.
    /// </summary>
    private bool isOutOfScreen = true;

    private CircleCollider2D circleCollider;

	private bool beCountedInChapter = true;

	/// <summary>
	/// Starts true, so damage is refused until the first Update compares enemy time against
	/// invincibleEndTime.
	/// </summary>
	private bool invincible = true;
	private float invincibleEndTime;

    private Transform skinRed;
	private Transform skinBlue;
	private Transform skinYellow;
	private Transform skinAll;

	private bool hasChest;

	private Text hptxt;
    /// <summary>
    /// The value -1 marks hit points as not yet set; SetHP takes its first value as the maximum
    /// while maxHp is still -1.
    /// </summary>
    protected float hp = -1;
    protected float maxHp = -1;
    protected bool isDead = false;
	private HpState hpState = HpState.Stop;

	public List<RewardStopBallCom> stopBallList;
	private bool canEffectByForce = true;

	private float rotSpeed = 0.0f;

	/// <summary>
	/// Passed on unchanged to EnemyFlyToDirState by FlyToDir.
	/// </summary>
	public float speedRateWithChapter = 0.0f;

    private float lastBeHitTime;

	public Vector3 direction;

	/// <summary>
	/// Source of the latest hit; Update reads it to choose how strongly to slow the model.
	/// </summary>
	private eHitComType beHitComFrom;

	private float hpChangeTime;

	protected override void Awake()
	{
		base.Awake();
		// Grants 0.1 units of enemy time of invincibility from spawn, so a hit in the first
		// moments leaves hit points unchanged.
		Invincible(0.1f);
		// InitAI is virtual, so a subclass's AI is built here, before Start calls StartAI.
		InitAI();
		InitSkin();
		InitCollider2D();

		Transform hpTrans = transform.Find("HP");
		if (hpTrans != null)
		{
			hptxt = hpTrans.GetComponent<Text>();
		}

		eftCom = gameObject.GetMissingComponent<EnemyEffectCom>();
	}

	private void InitCollider2D()
	{
		circleCollider = GetComponent<CircleCollider2D>();
		if(circleCollider != null)
		{
			circleCollider.enabled = false;
		}
	}

	protected virtual void Start()
	{
        StartAI();
	}

	public void StartAI()
	{
		if(ai != null)
			ai.Start();
	}

    public void Invincible(float sec)
    {
		// Stores an absolute end time, so a new call replaces the old window rather than adding to
		// it: at enemy time 5, Invincible(2) ends at 7, and Invincible(0.5) called at 6 moves the
		// end to 6.5.
		invincibleEndTime = TimeScaleStatic.inst.GetEnemyTime() + sec;
    }

    protected virtual void InitAI()
	{
		ai = new EnemyAI(this);
	}

	protected override void Update()
	{
		base.Update();

		invincible = TimeScaleStatic.inst.GetEnemyTime() < invincibleEndTime;

        // Within 0.2 of the last hit, a Plane hit sets the speed factor to 0.7 and a Wheel hit to
        // 0.4; other hit sources leave the last factor in place until the 0.2 window has passed.
        if (TimeScaleStatic.inst.GetEnemyTime() - lastBeHitTime > 0.2f)
        {
			model.SetSpeedPlus(1f);
        }
        else if (beHitComFrom == eHitComType.Plane)
        {
			model.SetSpeedPlus(0.7f);
        }
        else if (beHitComFrom == eHitComType.Wheel)
        {
			model.SetSpeedPlus(0.4f);
        }

		JumpHpNum();
	}

    public void SetCanReceiveForce(bool flag)
    {
        canEffectByForce = flag;
    }
    public bool CanReceiveForce()
    {
        return canEffectByForce;
    }

    public void SetIsOutOfScreen(bool flag)
    {
        isOutOfScreen = flag;
        // The collider is enabled only while the enemy is on screen, so trigger contacts happen
        // only there.
        if(circleCollider != null)
        {
            circleCollider.enabled = !flag;
        }
    }

    public bool IsOutOfScreen()
    {
        return isOutOfScreen;
    }

	void JumpHpNum()
	{
		// A pulse of the HP text measured in game time: it sets scale 1, after 0.1 grows to 1.5,
		// after a further 0.2 shrinks to 0.5, and after a further 0.1 returns to 1 and stops,
		// about 0.4 in all; hptxt must exist once the state leaves Stop.
		switch (hpState)
		{
			case HpState.Stop:
				break;

			case HpState.StartToChange:
				hpChangeTime = TimeScaleStatic.inst.GetGameTime();
				hpState = HpState.Change;
				hptxt.transform.localScale = Vector3.one;
				break;
			case HpState.Change:
				if (TimeScaleStatic.inst.GetGameTime() - hpChangeTime > 0.1f)
				{
					hptxt.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
					hpState = HpState.FinishChange;
					hpChangeTime = TimeScaleStatic.inst.GetGameTime();
				}
				break;
			case HpState.FinishChange:
				if (TimeScaleStatic.inst.GetGameTime() - hpChangeTime > 0.2f)
				{
					hptxt.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
					hpState = HpState.WaitToStop;
					hpChangeTime = TimeScaleStatic.inst.GetGameTime();
				}
				break;
			case HpState.WaitToStop:
				if (TimeScaleStatic.inst.GetGameTime() - hpChangeTime > 0.1f)
				{
					hptxt.transform.localScale = new Vector3(1f, 1f, 1f);
					hpState = HpState.Stop;
					hpChangeTime = TimeScaleStatic.inst.GetGameTime();
				}
				break;
		}
	}

	public void SetModel(EnemyModel m)
	{
        model = m;
	}

	public void SetType(eEnemyType t)
	{
        enemyType = t;
	}

	public void SetBeCounted(bool flag)
	{
		beCountedInChapter = flag;
	}
	public bool IsBeCounted()
	{
		return beCountedInChapter;
	}

    public int GetID()
    {
        return model.GetId();
    }

    public eColor GetColor()
	{
		return currentColor;
	}

    public int GetWeight()
	{
		return model.GetWeight();
	}

    public Vector3 GetLocalPos()
	{
		return transform.localPosition;
	}

    public Vector3 GetWorldPos()
	{
		return transform.position;
	}

	public Vector3 GetLocalScale()
	{
		return transform.localScale;
	}

    public virtual float GetRadius()
	{
        // Requires a CircleCollider2D on the object, because circleCollider is read without a
        // check.
        return circleCollider.radius;
    }

	public virtual bool CanHit()
	{
		return !isDead && !isOutOfScreen ;
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The enemy hands itself to the plane it touched; the plane side decides the effect of the
        // contact.
        if (collision.CompareTag("Plane"))
        {
            collision.GetComponent<PlaneCom>().BeHit(this);
        }
    }

    public virtual void SetHP(float newHp)
	{
		// While invincible, only changes that lower hit points are refused; healing still passes.
		if (newHp < GetHP() && invincible)
		{
			return;
		}

        newHp = Mathf.Max(newHp, 0);

		// The first value written becomes the maximum: SetHP(50) on a fresh enemy sets maxHp to
		// 50.
		if (GetMaxHP() == -1)
        {
			SetMaxHP(newHp);
        }

		hp = newHp;
		// Shows the rounded-up value, so 12.3 hit points display as 13; hptxt must have been found
		// under the "HP" child in Awake.
		hptxt.text = StringUtils.GetNumStr(Mathf.Ceil(hp));

		// The isDead guard makes OnEnemyDead fire once, even when later hits push hit points below
		// zero again.
		if (hp <= 0 && !isDead)
		{
			isDead = true;
            EvtDispatcher.Trigger(Events.OnEnemyDead, this, true);
		}
	}

	public void SetIsDead(bool flag)
	{
		isDead = flag;
	}

	public virtual bool IsDead()
	{
		return isDead;
	}

	public float GetHP()
	{
        return hp;
	}

	public void SetMaxHP(float h)
	{
		maxHp = h;
	}
    public float GetMaxHP()
    {
        return maxHp;
    }

	/// <summary>
	/// 查找Skin对象并赋值
	/// </summary>
	void InitSkin()
	{
		skinRed = transform.Find("Skins/Red");
		skinBlue = transform.Find("Skins/Blue");
		skinYellow = transform.Find("Skins/Yellow");
		skinAll = transform.Find("Skins/All");

		ResetSkin();
	}

    public void ResetSkin()
	{
        // Returns quietly if any skin child is missing, so enemies without a Skins hierarchy can
        // still run Awake.
        if(skinRed == null || skinBlue == null || skinYellow == null || skinAll == null)
		{
			return;
		}

		skinRed.gameObject.SetActive(false);
		skinYellow.gameObject.SetActive(false);
		skinBlue.gameObject.SetActive(false);
		skinAll.gameObject.SetActive(true);
	}

	void HideAllSkin()
	{
		skinRed.gameObject.SetActive(false);
		skinYellow.gameObject.SetActive(false);
		skinBlue.gameObject.SetActive(false);
		skinAll.gameObject.SetActive(false);
	}
	public void ChangeSkin()
	{
		// Unlike ResetSkin, this and HideAllSkin expect all four skin children to exist.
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
	}

	public virtual void SetColor(eColor c)
	{
        currentColor = c;
		ChangeSkin();
	}

	public void SetHasChest(bool hc)
	{
        hasChest = hc;
	}

	public void SetFollowTime(int t)
	{
		model.SetFollowTime(t);
	}
	public void SetFollowSec(float s)
	{
		model.SetFollowSec(s);
    }

	public int GetFollowTime()
	{
		return model.GetEnemyFollowTime();
	}
    public float GetFollowSec()
    {
		return model.GetEnemyFollowSec();
    }

    public bool HasChest()
    {
        return hasChest;
    }

	public float GetSpeed()
	{
		return model.GetSpeed();
	}

    public void SetRotationSpeed(float spd)
    {
		rotSpeed = spd;
    }

    public float GetRotationSpeed()
    {
		return rotSpeed;
    }

    public void FlyToDir(Transform dir)
	{
		// Swaps the state machine into flying toward the given transform, scaled by
		// speedRateWithChapter.
		ChangeState(new EnemyFlyToDirState(this, dir, speedRateWithChapter));
	}

	//记录自身的死亡状态 转到离开状态
	public virtual void Dead(bool isDeadBecausePlayer)
	{
        // Marks the enemy dead before the state change, so CanHit is false while the dead state
        // runs.
        SetIsDead(true);
		ChangeState(new EnemyDeadState(this, isDeadBecausePlayer));
	}

    public virtual void BeHit(eHitComType comFrom, float atk, Vector3 pos)
	{
		// The source is recorded before damage, so the slowdown in Update and the HP pulse still
		// apply when invincibility refuses the damage.
		beHitComFrom = comFrom;

		SetHP(hp - atk);
		PlayBeHitEffect(comFrom, pos, GamePanel.GetEffectLayerTransform());
		lastBeHitTime = TimeScaleStatic.inst.GetEnemyTime();
		// A pulse already running is not restarted; rapid hits share one pulse.
		if (hpState == HpState.Stop)
		{
			hpState = HpState.StartToChange;
		}
		Mgr.audioMgr.PlayEnemyBeHit();
	}

    protected void PlayBeHitEffect(eHitComType comFrom, Vector3 pos, Transform t)
    {
		if(eftCom != null)
        {
			switch (comFrom)
			{
				case eHitComType.Plane:
					// Only Plane hits get a particle effect, tinted with the enemy's current
					// colour.
					eftCom.PlayBeHitEffect(pos, t, GetColor());
					break;
			}
        }
    }

	protected virtual void OnDestroy()
	{
        // Stops the active state so it does not keep acting on a destroyed enemy.
        StopCurrentState();
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

	public void EnemyReturnDirection()
	{
		// Reverses movement in the plane and keeps z: (1, -2, 0) becomes (-1, 2, 0).
		direction = new Vector3(-direction.x, -direction.y, direction.z);
	}

    public long GetMaxHp()
    {
        // Convert.ToInt64 rounds to the nearest integer, with halves going to even: 2.5 gives 2,
        // 3.5 gives 4, and an unset maximum gives -1.
        return Convert.ToInt64(maxHp);
    }
}
